namespace PrilaDex.OnDemand {
    /// <summary>
    ///   Create and handle a collection of texts (Text Resource)
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class CacheRes {
        
        /// <summary>
        /// Built on first use and shared by the texts of this internal class.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CacheRes() {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrilaDex.OnDemand.CacheRes", typeof(CacheRes).Assembly);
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
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Rejestratorowi dostępu do cache&apos;a brakuje delegata odczytu danych dla obiektów typu {0}.
        /// </summary>
        internal static string GetCacheReadDataDelegate {
            get {
                // Formatted with one argument, the name of the type that lacks a read delegate.
                return ResourceManager.GetString("GetCacheReadDataDelegate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Próba pobrania danych z cache&apos;a.
        /// </summary>
        internal static string GetObjectFromCache {
            get {
                return ResourceManager.GetString("GetObjectFromCache", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Obiekt typu {0} o identyfikatorze {1} jest pusty.
        /// </summary>
        internal static string NullObjectsType {
            get {
                // Takes two arguments. The summary text places the type in {0} and the identifier
                // in {1}.
                return ResourceManager.GetString("NullObjectsType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Odczyt danych używając informacji o cache&apos;u.
        /// </summary>
        internal static string ReadDataByCacheInfo {
            get {
                return ResourceManager.GetString("ReadDataByCacheInfo", resourceCulture);
            }
        }
    }
}
