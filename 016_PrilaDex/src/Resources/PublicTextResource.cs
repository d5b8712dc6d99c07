namespace PrilaDex.Resources {
    /// <summary>
    ///   Create and handle a collection of texts (Text Resource)
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class PublicTextResource {
        
        /// <summary>
        /// Built on first use by the ResourceManager property and then shared by every text
        /// property in this class.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default, so texts follow the calling thread's CurrentUICulture until Culture is
        /// set.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Every member is static, so this constructor is never called. The suppression keeps code
        /// analysis from flagging it.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PublicTextResource() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie klasy ResourceManager używanej przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Creation is not locked. Concurrent first calls may each build a manager, and the
                // one stored last is kept.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource name in this assembly, or
                    // lookups throw MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrilaDex.Resources.PublicTextResource", typeof(PublicTextResource).Assembly);
                    // Assigned through a local, so the field never holds a partly built manager.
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
        public static global::System.Globalization.CultureInfo Culture {
            // Static, so one value governs every text below for the whole process.
            get {
                return resourceCulture;
            }
            set {
                // Setting null returns to the thread's CurrentUICulture.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków.
        /// </summary>
        public static string AllowEmptyActionViolation {
            get {
                // Keys are matched exactly and case-sensitively. An absent key makes the property
                // return null rather than throw.
                return ResourceManager.GetString("AllowEmptyActionViolation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Anuluj.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Aktywny.
        /// </summary>
        public static string commonActive {
            get {
                return ResourceManager.GetString("commonActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Aktywna.
        /// </summary>
        public static string commonActive_f {
            get {
                // The _f keys hold the feminine form of the base word, as the summaries of
                // commonActive and commonActive_f show. Pick the variant that agrees with the noun
                // it describes.
                return ResourceManager.GetString("commonActive_f", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Dodaj załącznik.
        /// </summary>
        public static string commonAddAnnexe {
            get {
                return ResourceManager.GetString("commonAddAnnexe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Dodaj nowy.
        /// </summary>
        public static string commonAddNew {
            get {
                return ResourceManager.GetString("commonAddNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Do odbioru.
        /// </summary>
        public static string commonAgreementToReceive {
            get {
                return ResourceManager.GetString("commonAgreementToReceive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Do wysłania.
        /// </summary>
        public static string commonAgreementToSend {
            get {
                return ResourceManager.GetString("commonAgreementToSend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Blokuj.
        /// </summary>
        public static string commonBlock {
            get {
                return ResourceManager.GetString("commonBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Zatwierdzenie.
        /// </summary>
        public static string commonConfirmation {
            get {
                return ResourceManager.GetString("commonConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Zatwierdzony.
        /// </summary>
        public static string commonConfirmed {
            get {
                return ResourceManager.GetString("commonConfirmed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Zatwierdzona.
        /// </summary>
        public static string commonConfirmed_f {
            get {
                return ResourceManager.GetString("commonConfirmed_f", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Domyślny.
        /// </summary>
        public static string commonDefault {
            get {
                return ResourceManager.GetString("commonDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Domyślna.
        /// </summary>
        public static string commonDefault_f {
            get {
                return ResourceManager.GetString("commonDefault_f", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Usuń.
        /// </summary>
        public static string commonDelete {
            get {
                return ResourceManager.GetString("commonDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do E-mail.
        /// </summary>
        public static string commonEmail {
            get {
                return ResourceManager.GetString("commonEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Data zakończenia.
        /// </summary>
        public static string commonEndDate {
            get {
                return ResourceManager.GetString("commonEndDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Eksport do.
        /// </summary>
        public static string commonExportTo {
            get {
                return ResourceManager.GetString("commonExportTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Zmień aktywność.
        /// </summary>
        public static string commonInvertActivity {
            get {
                return ResourceManager.GetString("commonInvertActivity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Nazwa.
        /// </summary>
        public static string commonName {
            get {
                return ResourceManager.GetString("commonName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do NIP.
        /// </summary>
        public static string commonNIP {
            get {
                return ResourceManager.GetString("commonNIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do NIP/UE.
        /// </summary>
        public static string commonNIPUE {
            get {
                return ResourceManager.GetString("commonNIPUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Numer.
        /// </summary>
        public static string commonNumber {
            get {
                return ResourceManager.GetString("commonNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Właściciel.
        /// </summary>
        public static string commonOwner {
            get {
                return ResourceManager.GetString("commonOwner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do PESEL.
        /// </summary>
        public static string commonPESEL {
            get {
                return ResourceManager.GetString("commonPESEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Podgląd.
        /// </summary>
        public static string commonPreview {
            get {
                return ResourceManager.GetString("commonPreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do REGON.
        /// </summary>
        public static string commonREGON {
            get {
                return ResourceManager.GetString("commonREGON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Wyślij.
        /// </summary>
        public static string commonSend {
            get {
                return ResourceManager.GetString("commonSend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Wysłany.
        /// </summary>
        public static string commonSent {
            get {
                return ResourceManager.GetString("commonSent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Wysłana.
        /// </summary>
        public static string commonSent_f {
            get {
                return ResourceManager.GetString("commonSent_f", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Wysyłający.
        /// </summary>
        public static string commonSentBy {
            get {
                return ResourceManager.GetString("commonSentBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Ustaw jako domyślny.
        /// </summary>
        public static string commonSetAsDefault {
            get {
                return ResourceManager.GetString("commonSetAsDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Ustaw jako domyślna.
        /// </summary>
        public static string commonSetAsDefault_f {
            get {
                return ResourceManager.GetString("commonSetAsDefault_f", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Skrót.
        /// </summary>
        public static string commonShortcut {
            get {
                return ResourceManager.GetString("commonShortcut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Pokaż.
        /// </summary>
        public static string commonShow {
            get {
                return ResourceManager.GetString("commonShow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Pokaż certyfikat.
        /// </summary>
        public static string commonShowCertificate {
            get {
                return ResourceManager.GetString("commonShowCertificate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Sign.
        /// </summary>
        public static string commonSign {
            get {
                return ResourceManager.GetString("commonSign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Podpisany.
        /// </summary>
        public static string commonSigned {
            get {
                return ResourceManager.GetString("commonSigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Podpisana.
        /// </summary>
        public static string commonSigned_f {
            get {
                return ResourceManager.GetString("commonSigned_f", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Źródło.
        /// </summary>
        public static string commonSource {
            get {
                return ResourceManager.GetString("commonSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Data rozpoczęcia.
        /// </summary>
        public static string commonStartDate {
            get {
                return ResourceManager.GetString("commonStartDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Typ.
        /// </summary>
        public static string commonType {
            get {
                return ResourceManager.GetString("commonType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Unconfirm.
        /// </summary>
        public static string CommonUnconfirm {
            get {
                // Unlike its neighbours, this key starts with an upper-case C. Lookups are
                // case-sensitive, so it must stay as written.
                return ResourceManager.GetString("CommonUnconfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Ważny od.
        /// </summary>
        public static string commonValidFrom {
            get {
                return ResourceManager.GetString("commonValidFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Ważna od.
        /// </summary>
        public static string commonValidFrom_f {
            get {
                return ResourceManager.GetString("commonValidFrom_f", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Ważny do.
        /// </summary>
        public static string commonValidTo {
            get {
                return ResourceManager.GetString("commonValidTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Ważna do.
        /// </summary>
        public static string commonValidTo_f {
            get {
                return ResourceManager.GetString("commonValidTo_f", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Dodaj do czarnej listy.
        /// </summary>
        public static string ContractorAddToBlackList {
            get {
                return ResourceManager.GetString("ContractorAddToBlackList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Kontrahent.
        /// </summary>
        public static string ContractorName {
            get {
                return ResourceManager.GetString("ContractorName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Dokumenty zakupowe.
        /// </summary>
        public static string InfoPurchaseDocumentsXsd {
            get {
                return ResourceManager.GetString("InfoPurchaseDocumentsXsd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Dokumenty sprzedażowe.
        /// </summary>
        public static string InfoSaleDocumentsXsd {
            get {
                return ResourceManager.GetString("InfoSaleDocumentsXsd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Umowa na wysyłanie faktur.
        /// </summary>
        public static string InfoSendingInvoiceAgreementXsd {
            get {
                return ResourceManager.GetString("InfoSendingInvoiceAgreementXsd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Konfiguracja podmiotu.
        /// </summary>
        public static string InfoSubjectsXsd {
            get {
                return ResourceManager.GetString("InfoSubjectsXsd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Inne dokumenty.
        /// </summary>
        public static string InfoUnknownDocumentsXsd {
            get {
                return ResourceManager.GetString("InfoUnknownDocumentsXsd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Niepoprawny typ parametru.
        /// </summary>
        public static string InvalidParamType {
            get {
                return ResourceManager.GetString("InvalidParamType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Nie.
        /// </summary>
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do OK.
        /// </summary>
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Predefiniowane.
        /// </summary>
        public static string PredefinedFilters {
            get {
                return ResourceManager.GetString("PredefinedFilters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Pokaż mniej.
        /// </summary>
        public static string ShowLess {
            get {
                return ResourceManager.GetString("ShowLess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Pokaż więcej.
        /// </summary>
        public static string ShowMore {
            get {
                return ResourceManager.GetString("ShowMore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Nie można wykonać operacji {0} na wielu elementach, ponieważ jest ona dostępna
        ///tylko dla pojedynczych elementów..
        /// </summary>
        public static string SingleActionPerformedOnMultipleElements {
            get {
                // The text has one {0} placeholder for the operation name and is meant for
                // string.Format with one argument. Without an argument, string.Format throws
                // FormatException.
                return ResourceManager.GetString("SingleActionPerformedOnMultipleElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do &lt;b&gt;Numer referencyjny dokumentu UPO=&lt;/b&gt;{0}.
        /// </summary>
        public static string UpoRefNumberHtml {
            get {
                // Holds bold markup plus one {0} placeholder for the reference number. It displays
                // as intended only where HTML is rendered, and is formatted with one argument.
                return ResourceManager.GetString("UpoRefNumberHtml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Użytkownika.
        /// </summary>
        public static string UserFilters {
            get {
                return ResourceManager.GetString("UserFilters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Odblokuj.
        /// </summary>
        public static string UserUnblockActionName {
            get {
                return ResourceManager.GetString("UserUnblockActionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Tak.
        /// </summary>
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
