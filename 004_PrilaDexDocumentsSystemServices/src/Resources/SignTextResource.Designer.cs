namespace PrilaDex.DocumentsSystem.Services.Resources {
    /// <summary>
    ///   Klasa zasobu wymagająca określania typu, silnie typizowana, dla której
    ///   wyszukuje żądane zlokalizowane ciągi itp.
    /// </summary>
    // Ta klasa została wygenerowana automatycznie za pomocą narzędzia StronglyTypedResourceBuilder
    // klasa za pomocą narzędzia takiego jak ResGen lub Visual Studio.
    // Aby dodać lub usunąć członka, edytuj plik .ResX, a następnie ponownie uruchom narzędzie ResGen
    // z opcją /str lub ponownie utwórz projekt VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SignTextResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SignTextResource() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie klasy ResourceManager użytej przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrilaDex.DocumentsSystem.Services.Resources.SignTextResource", typeof(SignTextResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Przesłania bieżącą właściwość CurrentUICulture bieżącego wątku dla wszystkich
        ///   przeszukań zasobów za pomocą tej klasy zasobów.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Potwierdź usunięcie wyróżnionej pieczątki.
        /// </summary>
        public static string ConfirmSignatureDelete {
            get {
                return ResourceManager.GetString("ConfirmSignatureDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Potwierdź zmianę aktywności wyróżnionej pieczątki..
        /// </summary>
        public static string ConfirmSignatureInvertActivity {
            get {
                return ResourceManager.GetString("ConfirmSignatureInvertActivity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Potwierdź usunięcie wyróżnionych pieczątek.
        /// </summary>
        public static string ConfirmSignaturesDelete {
            get {
                return ResourceManager.GetString("ConfirmSignaturesDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Potwierdź zmianę aktywności wyróżnionych pieczątek.
        /// </summary>
        public static string ConfirmSignaturesInvertActivity {
            get {
                return ResourceManager.GetString("ConfirmSignaturesInvertActivity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Potwierdź usunięcie wyróżnionego podpisu.
        /// </summary>
        public static string ConfirmStampDelete {
            get {
                return ResourceManager.GetString("ConfirmStampDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Potwierdź zmianę aktywności wyróżnionego podpisu.
        /// </summary>
        public static string ConfirmStampInvertActivity {
            get {
                return ResourceManager.GetString("ConfirmStampInvertActivity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Potwierdź usunięcie wyróżnionego podpisu.
        /// </summary>
        public static string ConfirmStampsDelete {
            get {
                return ResourceManager.GetString("ConfirmStampsDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Potwierdź zmianę aktywności wyróżnionego podpisu.
        /// </summary>
        public static string ConfirmStampsInvertActivity {
            get {
                return ResourceManager.GetString("ConfirmStampsInvertActivity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Inne podpisy.
        /// </summary>
        public static string ForeignSignatures {
            get {
                return ResourceManager.GetString("ForeignSignatures", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Inne pieczątki.
        /// </summary>
        public static string ForeignStamps {
            get {
                return ResourceManager.GetString("ForeignStamps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Twoje podpisy.
        /// </summary>
        public static string OwnSignatures {
            get {
                return ResourceManager.GetString("OwnSignatures", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Twoje pieczątki.
        /// </summary>
        public static string OwnStamps {
            get {
                return ResourceManager.GetString("OwnStamps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Dodawanie nowej pieczątki.
        /// </summary>
        public static string SignatureAddingNew {
            get {
                return ResourceManager.GetString("SignatureAddingNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Usuwanie pieczątki.
        /// </summary>
        public static string SignatureDeleting {
            get {
                return ResourceManager.GetString("SignatureDeleting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Podpis&lt;y&gt;.
        /// </summary>
        public static string Signatures {
            get {
                return ResourceManager.GetString("Signatures", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Dodawanie nowej pieczątki.
        /// </summary>
        public static string StampAddingNew {
            get {
                return ResourceManager.GetString("StampAddingNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Usuwanie pieczątki.
        /// </summary>
        public static string StampDeleting {
            get {
                return ResourceManager.GetString("StampDeleting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Pieczątk&lt;a/i/ów&gt;.
        /// </summary>
        public static string Stamps {
            get {
                return ResourceManager.GetString("Stamps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do MY.
        /// </summary>
        public static string StorageName {
            get {
                return ResourceManager.GetString("StorageName", resourceCulture);
            }
        }
    }
}
