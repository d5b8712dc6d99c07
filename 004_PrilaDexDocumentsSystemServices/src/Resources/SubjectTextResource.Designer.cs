namespace PrilaDex.DocumentsSystem.Services.Resources {
    /// <summary>
    ///   Klasa zasobu wymagająca określania typu, silnie typizowana, dla której
    ///   wyszukuje żądane zlokalizowane ciągi itp.
    /// </summary>
    // Ta klasa została wygenerowana automatycznie za pomocą narzędzia StronglyTypedResourceBuilder
    // klasa za pomocą narzędzia takiego jak ResGen lub Visual Studio.
    // Aby dodać lub usunąć członka, edytuj plik .ResX, a następnie ponownie uruchom narzędzie ResGen
    // z opcją /str lub ponownie utwórz projekt VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SubjectTextResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SubjectTextResource() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie klasy ResourceManager użytej przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrilaDex.DocumentsSystem.Services.Resources.SubjectTextResource", typeof(SubjectTextResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Przesłania bieżącą właściwość CurrentUICulture wątku bieżącego dla wszystkich
        ///   przypadków przeszukiwania zasobów w celu przeszukania, używając tej silnie typizowanej
        ///   klasy zasobów.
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
        ///   Szuka zlokalizowanego ciągu podobnego do Wszyscy kontrahenci.
        /// </summary>
        public static string AllContractors {
            get {
                return ResourceManager.GetString("AllContractors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Anonimizuj.
        /// </summary>
        public static string Anonymize {
            get {
                return ResourceManager.GetString("Anonymize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Nie można usunąć kontrahenta, są przypisane dokumenty.
        /// </summary>
        public static string CannotDeleteContractor {
            get {
                return ResourceManager.GetString("CannotDeleteContractor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Potwierdź zmianę aktywności wyróżnionego kontrahenta.
        /// </summary>
        public static string ConfirmAgreeInvertActivity {
            get {
                return ResourceManager.GetString("ConfirmAgreeInvertActivity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Potwierdź usunięcie wyróżnionej zgody.
        /// </summary>
        public static string ConfirmAgreeRemove {
            get {
                return ResourceManager.GetString("ConfirmAgreeRemove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Potwierdź usunięcie wszystkich zgód.
        /// </summary>
        public static string ConfirmAgreeRemoveAll {
            get {
                return ResourceManager.GetString("ConfirmAgreeRemoveAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Potwierdź zmianę aktywności wyróżnionych zgód..
        /// </summary>
        public static string ConfirmAgreesInvertActivity {
            get {
                return ResourceManager.GetString("ConfirmAgreesInvertActivity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Potwierdź usunięcie wyróżnionych zgód.
        /// </summary>
        public static string ConfirmAgreesRemove {
            get {
                return ResourceManager.GetString("ConfirmAgreesRemove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Potwierdź usunięcie wyróżnionego kontrahenta.
        /// </summary>
        public static string ConfirmContractorDelete {
            get {
                return ResourceManager.GetString("ConfirmContractorDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Potwierdź zmianę aktywności wyróżnionego kontrahenta.
        /// </summary>
        public static string ConfirmContractorInvertActivity {
            get {
                return ResourceManager.GetString("ConfirmContractorInvertActivity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Potwierdź usunięcie wyróżnionych kontrahenta.
        /// </summary>
        public static string ConfirmContractorsDelete {
            get {
                return ResourceManager.GetString("ConfirmContractorsDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Potwierdź zmianę aktywności wyróżnionych kontrahentów.
        /// </summary>
        public static string ConfirmContractorsInvertActivity {
            get {
                return ResourceManager.GetString("ConfirmContractorsInvertActivity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Dodawanie nowego kontrahenta.
        /// </summary>
        public static string ContractorAddingNew {
            get {
                return ResourceManager.GetString("ContractorAddingNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Dodawanie nowej zgody.
        /// </summary>
        public static string ContractorAddingNewAgreement {
            get {
                return ResourceManager.GetString("ContractorAddingNewAgreement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Dodaj.
        /// </summary>
        public static string ContractorAddNewAgreement {
            get {
                return ResourceManager.GetString("ContractorAddNewAgreement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Usuwanie kontrahenta.
        /// </summary>
        public static string ContractorDeleting {
            get {
                return ResourceManager.GetString("ContractorDeleting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do W bazie istnieją dokumenty kontrahenta, nie można usunąć kontrahenta.
        /// </summary>
        public static string ContractorHasDocuments {
            get {
                return ResourceManager.GetString("ContractorHasDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Zgoda &lt;Numer&gt;.
        /// </summary>
        public static string ContractorRemoveAgree {
            get {
                return ResourceManager.GetString("ContractorRemoveAgree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Obowiązuje od &lt;Data&gt; do &lt;Data&gt;.
        /// </summary>
        public static string ContractorRemoveAgreeDescription {
            get {
                return ResourceManager.GetString("ContractorRemoveAgreeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Kontrahenci.
        /// </summary>
        public static string Contractors {
            get {
                return ResourceManager.GetString("Contractors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego 
        ///Instytucje publiczne z wypełnionym polem NIP.
        /// </summary>
        public static string ContractorWithDocuments {
            get {
                return ResourceManager.GetString("ContractorWithDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Usunięcie kontrahenta spowoduje usunięcie jego zgody. Wykonać operację?.
        /// </summary>
        public static string DeleteContractorHasAgreement {
            get {
                return ResourceManager.GetString("DeleteContractorHasAgreement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Usunięcie kontrahenta spowoduje usunięcie jego zgód. Wykonać operację?.
        /// </summary>
        public static string DeleteContractorHasAgreements {
            get {
                return ResourceManager.GetString("DeleteContractorHasAgreements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Pracownicy.
        /// </summary>
        public static string Employees {
            get {
                return ResourceManager.GetString("Employees", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Podmioty archiwum.
        /// </summary>
        public static string TaxPayerRegisterArchives {
            get {
                return ResourceManager.GetString("TaxPayerRegisterArchives", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Z aktualną zgodą na wysyłkę.
        /// </summary>
        public static string WithAgreementForSend {
            get {
                return ResourceManager.GetString("WithAgreementForSend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Z zaznaczoną zgodą na wysyłkę.
        /// </summary>
        public static string WithObjectionForSend {
            get {
                return ResourceManager.GetString("WithObjectionForSend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do Bez aktualnej zgody na wysyłkę.
        /// </summary>
        public static string WithoutActiveAgreement {
            get {
                return ResourceManager.GetString("WithoutActiveAgreement", resourceCulture);
            }
        }
    }
}
