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
    internal class FDocumentsSymfoniaRes {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal FDocumentsSymfoniaRes() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie klasy ResourceManager użytej przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrilaDex.DocumentsSystem.Services.Resources.FDocumentsSymfoniaRes", typeof(FDocumentsSymfoniaRes).Assembly);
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
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Błąd na etapie zapisywania danch dokumentu zakupu.
        /// </summary>
        internal static string _SavePurchaseDocument {
            get {
                return ResourceManager.GetString("_SavePurchaseDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Błąd na etapie zapisywania danch dokumentu sprzedaży.
        /// </summary>
        internal static string _SaveSalesDocument {
            get {
                return ResourceManager.GetString("_SaveSalesDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Błąd na etapie zapisywania danch dokumentu.
        /// </summary>
        internal static string _SaveUnknownDocument {
            get {
                return ResourceManager.GetString("_SaveUnknownDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Podpisany dokument nie może być podpisany (ID={0}).
        /// </summary>
        internal static string CannotSignSignedDoc {
            get {
                return ResourceManager.GetString("CannotSignSignedDoc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Dane firmy.
        /// </summary>
        internal static string DaneFirmy {
            get {
                return ResourceManager.GetString("DaneFirmy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Deinitalize.
        /// </summary>
        internal static string Deinitialize {
            get {
                return ResourceManager.GetString("Deinitialize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do eFaktura.
        /// </summary>
        internal static string eFaktura {
            get {
                return ResourceManager.GetString("eFaktura", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Inicjalizacja.
        /// </summary>
        internal static string Initialize {
            get {
                return ResourceManager.GetString("Initialize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Zapisuje dokument z istniejącego pliku.
        /// </summary>
        internal static string SaveDocumentFormFile {
            get {
                return ResourceManager.GetString("SaveDocumentFormFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Kopia faktury.
        /// </summary>
        internal static string XmlDocKindInvoiceDuplicate {
            get {
                return ResourceManager.GetString("XmlDocKindInvoiceDuplicate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Faktura.
        /// </summary>
        internal static string XmlDocKindInvoiceOriginal {
            get {
                return ResourceManager.GetString("XmlDocKindInvoiceOriginal", resourceCulture);
            }
        }
    }
}
