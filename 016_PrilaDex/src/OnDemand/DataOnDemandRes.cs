namespace PrilaDex.OnDemand {
    /// <summary>
    ///   Create and handle a collection of texts (Text Resource)
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class DataOnDemandRes {
        
        /// <summary>
        /// Built on first use and shared by the texts of this internal class.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DataOnDemandRes() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie klasy ResourceManager używanej przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource name, or lookups throw
                    // MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrilaDex.OnDemand.DataOnDemandRes", typeof(DataOnDemandRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Zastępuje właściwość CurrentUICulture bieżącego wątku dla wszystkich
        ///   przypadków przeszukiwania zasobów, używając tej silnie typizowanej klasy zasobów.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // Static, so setting it changes these texts for every caller in the assembly.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Odczyt danych obiektu.
        /// </summary>
        internal static string ReadData {
            get {
                return ResourceManager.GetString("ReadData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Odczyt danych kolekcji obiektów.
        /// </summary>
        internal static string ReadDataCollection {
            get {
                // Contains no placeholder, so it can be used without formatting.
                return ResourceManager.GetString("ReadDataCollection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Rozpoczęcie pobierania danych kolekcji obiektów {0} o identyfikatorach: {1}.
        /// </summary>
        internal static string ReadDataCollectionInfo {
            get {
                // Takes two arguments: the object in {0} and all identifiers in {1}, passed as one
                // already joined value.
                return ResourceManager.GetString("ReadDataCollectionInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Rozpoczęcie pobierania danych obiektu {0}.
        /// </summary>
        internal static string ReadDataInfo {
            get {
                // Takes one argument, the object being read.
                return ResourceManager.GetString("ReadDataInfo", resourceCulture);
            }
        }
    }
}
