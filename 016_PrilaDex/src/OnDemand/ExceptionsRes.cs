namespace PrilaDex.OnDemand {
    /// <summary>
    ///   Create and handle a collection of texts (Text Resource)
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ExceptionsRes {
        
        /// <summary>
        /// Built on first use and shared by the messages of the warning classes in this namespace.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ExceptionsRes() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie klasy ResourceManager używanej przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource name, or every warning
                    // message lookup throws MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrilaDex.OnDemand.ExceptionsRes", typeof(ExceptionsRes).Assembly);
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
                // Static, so setting it changes warning texts for every caller in the assembly.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Próba dodania już istniejącego w kolekcji obiektu.
        /// </summary>
        internal static string CollectionAlreadyContainsElement {
            get {
                // Contains no placeholder, so it can be used without formatting.
                return ResourceManager.GetString("CollectionAlreadyContainsElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Wykryto niepoprawny obiekt.
        /// </summary>
        internal static string InvalidObject {
            get {
                return ResourceManager.GetString("InvalidObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Wykryto niepoprawny obiekt typu &apos;{0}&apos;.
        /// </summary>
        internal static string InvalidObjectWithType {
            get {
                // Takes one argument, shown between quotes in the text.
                return ResourceManager.GetString("InvalidObjectWithType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Brak poprawnego delegata do metody odczytującej dane obiektów typu {0}.
        /// </summary>
        internal static string InvalidReadObjectDataDelegate {
            get {
                // InvalidReadObjectDataDelegateWarning fills {0} with the type name, or an empty
                // string when the type is null.
                return ResourceManager.GetString("InvalidReadObjectDataDelegate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Brak delegat do metody odczytującej dane kolekcji obiektów.
        /// </summary>
        internal static string NoReadObjectDataCollectionDelegate {
            get {
                // Type-less variant, used by the parameterless
                // NoReadObjectDataCollectionDelegateWarning constructor.
                return ResourceManager.GetString("NoReadObjectDataCollectionDelegate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Brak delegat do metody odczytującej dane kolekcji obiektów typu {0}.
        /// </summary>
        internal static string NoReadObjectDataCollectionDelegateWithType {
            get {
                // NoReadObjectDataCollectionDelegateWarning fills {0} with the type name, or an
                // empty string when the type is null.
                return ResourceManager.GetString("NoReadObjectDataCollectionDelegateWithType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Brak delegata do metody odczytującej dane obiektu.
        /// </summary>
        internal static string NoReadObjectDataDelegate {
            get {
                // Type-less variant, used by the parameterless NoReadObjectDataDelegateWarning
                // constructor.
                return ResourceManager.GetString("NoReadObjectDataDelegate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Brak delegata do metody odczytującej dane obiektu typu {0}.
        /// </summary>
        internal static string NoReadObjectDataDelegateWithType {
            get {
                // NoReadObjectDataDelegateWarning fills {0} with the type name, or an empty string
                // when the type is null.
                return ResourceManager.GetString("NoReadObjectDataDelegateWithType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Obiekt typu {0} o identyfikatorze {1} jest pusty.
        /// </summary>
        internal static string NullObjectData {
            get {
                // Takes two arguments. NullObjectDataWarning always supplies both, substituting
                // fallbacks for a missing identifier or type.
                return ResourceManager.GetString("NullObjectData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Odwołanie do pustej metody pobierającej dane.
        /// </summary>
        internal static string NullReferenceGetObjectDataDelegate {
            get {
                return ResourceManager.GetString("NullReferenceGetObjectDataDelegate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Odwołanie do pustego obiektu.
        /// </summary>
        internal static string NullReferenceSourceObject {
            get {
                return ResourceManager.GetString("NullReferenceSourceObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Nie odnaleziono danych w cache&apos;u.
        /// </summary>
        internal static string ObjectDataNotFoundInCache {
            get {
                return ResourceManager.GetString("ObjectDataNotFoundInCache", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Typ {0} nie był zarejestrowany w cache.
        /// </summary>
        internal static string TypeNotRegisteredInCache {
            get {
                // TypeNotRegisteredInCacheWarning fills {0} with the type name, or an empty string
                // when the type is null.
                return ResourceManager.GetString("TypeNotRegisteredInCache", resourceCulture);
            }
        }
    }
}
