/*
 * Answers feature-availability questions for the module. Nearly every flag asks the
 * functionalities service whether a named functionality is enabled under the module's licence
 * code. Nothing is cached here, so each read queries the service again. LicenceNumber asks the
 * licensing manager for the module licence under the same code. UseAlternativeView combines a
 * fixed licence code check with a work parameter.
 */
namespace PrilaDex.Handel.ApplicationLayer.Providers
{
    using PrilaDex.Common.Interfaces.CardIndex;
    using PrilaDex.Handel.Interfaces;
    using PrilaDex.Handel.Interfaces.Providers;
    using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
    using PrilaDex.OnlineLicencing.Interfaces;

    public class HMFCardIndexFeaturesSwitch : IHMFCardIndexFeaturesSwitch, ICardIndexFeaturesSwitch
    {
        private IFunctionalitiesService functionalitiesService;

        private IModuleLicenceCodeProvider moduleLicenceCodeProvider;

        private readonly ILicencingManager licencingManager;

        private readonly IWorkParametersRepository workParametersRepository;

        /// <summary>
        /// Only stores the dependencies. No service is called until a property is read.
        /// </summary>
        public HMFCardIndexFeaturesSwitch(IFunctionalitiesService functionalitiesService, IModuleLicenceCodeProvider moduleLicenceCodeProvider, ILicencingManager licencingManager, IWorkParametersRepository workParametersRepository)
        {
                this.functionalitiesService = functionalitiesService;
                this.moduleLicenceCodeProvider = moduleLicenceCodeProvider;
                this.licencingManager = licencingManager;
                this.workParametersRepository = workParametersRepository;
        }

        /// <summary>
        /// Read from the provider on every access, and used by every functionality flag below.
        /// </summary>
        public string ModuleLicenceCode => moduleLicenceCodeProvider.ModuleLicenceCode;

        /// <summary>
        /// The licence returned by GetModuleLicence is dereferenced directly.
        /// </summary>
        public string LicenceNumber => licencingManager.GetModuleLicence(moduleLicenceCodeProvider.ModuleLicenceCode).LicenceNumber;

        /// <summary>
        /// The flags below differ only in the fixed key string they pass with ModuleLicenceCode.
        /// Changing a key changes which licensed functionality the flag follows.
        /// </summary>
        public bool AdditionalFieldsAvailable => functionalitiesService.IsModuleFunctionalityAvailable(ModuleLicenceCode, "WlasnePolaKartoteki");

        public bool ViewLayoutManagementAvailable => functionalitiesService.IsModuleFunctionalityAvailable(ModuleLicenceCode, "UkladyList");

        public bool NewDocumentFormsAvailable => functionalitiesService.IsModuleFunctionalityAvailable(ModuleLicenceCode, "HMF_NoweFormatkiDok");

        public bool AdditionalPositionDocumentsFieldsAvailable => functionalitiesService.IsModuleFunctionalityAvailable(ModuleLicenceCode, "WlasnePolaPozycje");

        public bool VisibilityPrintTemplates => functionalitiesService.IsModuleFunctionalityAvailable(ModuleLicenceCode, "E_REPX");

        public bool NewFormsCardIndexAvailable => functionalitiesService.IsModuleFunctionalityAvailable(ModuleLicenceCode, "HMF_NoweKartoteki");

        public bool AllowNewFilterExcel => functionalitiesService.IsModuleFunctionalityAvailable(ModuleLicenceCode, "HMF_ExcelFilter");

        public bool IsOrdersFuncAvailable => functionalitiesService.IsModuleFunctionalityAvailable(ModuleLicenceCode, "HMF_Zlecenia");

        public bool IsOwnOrdersFuncAvailable => functionalitiesService.IsModuleFunctionalityAvailable(ModuleLicenceCode, "Zamowienia_wlasne");

        public bool VisibilityCardIndexDeliveryAndReservationCardIndex => functionalitiesService.IsModuleFunctionalityAvailable(ModuleLicenceCode, "Dostawy_Rezerwacje");

        public bool VisibilitySageConect => functionalitiesService.IsModuleFunctionalityAvailable(ModuleLicenceCode, "CONNECT_H");

        public bool IsVisibilityWaybills => functionalitiesService.IsModuleFunctionalityAvailable(ModuleLicenceCode, "Waybills");

        public bool PermissionDocumentType => functionalitiesService.IsModuleFunctionalityAvailable(ModuleLicenceCode, "Uprawnienia_dokum");

        public bool VisibilityClientSupport => functionalitiesService.IsModuleFunctionalityAvailable(ModuleLicenceCode, "Czat");

        public bool VisibilityPermissionGroupsKh => functionalitiesService.IsModuleFunctionalityAvailable(ModuleLicenceCode, "Grupy_kontrahenci");

        public bool VisibilityPaymentNotification => functionalitiesService.IsModuleFunctionalityAvailable(ModuleLicenceCode, "Powiadomienia");

        public bool VisibilityExtendedLoadWB => functionalitiesService.IsModuleFunctionalityAvailable(ModuleLicenceCode, "Nowe_WB");

        /// <summary>
        /// Same pattern as the flags above, with key KSEF.
        /// </summary>
        public bool IsKSefIntegrationAvailable
        {
            get
            {
                return this.functionalitiesService.IsModuleFunctionalityAvailable(this.ModuleLicenceCode, "KSEF");
            }
        }

        public bool UseAlternativeView
        {
            get
            {
                // Licence code H50 always gets the alternative view. For any other code it is used
                // whenever UseGUKInCardIndex returns false.
                if (this.moduleLicenceCodeProvider.ModuleLicenceCode == "H50")
                {
                    return true;
                }
                return !this.workParametersRepository.UseGUKInCardIndex();
            }
        }
    }
}
