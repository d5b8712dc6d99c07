/*
 * Builds the seller party of a structured e-invoice and hands out empty invoice DTOs. The
 * constructor stores a large set of injected repositories and services in read-only fields for the
 * other members of this partial class. For a sale document, `GetJstSellerData` reads the JST
 * seller settings, and `GetSellerForSaleDocument` uses the result to choose a source. The seller
 * is built either from the company's own data through `GetSeller`, or from that JST data through
 * `GetSellerFromJSTData`. Instance fields (`xDokument`, `xDokumentSpKorygowany`,
 * `documentOwnFields`) hold state shared between members, not passed as parameters.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.BusinessLayer.DTO;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using IProductRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Departments;
using PrilaDex.Handel.Interfaces.Repositories.Purchases;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using System;
using System.Collections.Generic;
using Symfonia.PL.Common.eArchive.API.Tools;
using PrilaDex.Handel.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Services.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
    {
        /// <summary>
        /// Every dependency field is read-only and set once in the constructor, so the set of
        /// collaborators cannot change during an instance's lifetime.
        /// </summary>
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly ICompanyDataService companyDataService;
        private readonly IWorkParametersRepository workParametersRepository;
        private readonly IContractorsRepository contractorsRepository;
        private readonly ISaleDocumentRepository saleDocumentRepository;
        private readonly IPurchaseDocumentRepository purchaseDocumentRepository;
        private readonly IVatRatesRepository vatRatesRepository;
        private readonly ICountryRepository countryRepository;
        private readonly IPaymentFormRepository paymentFormsRepository;
        private readonly IBankAccountsRepository bankAccountsRepository;
        private readonly ICashRegistryRepository cashRegistryRepository;
        /// <summary>
        /// Not used directly here; the `xFactory` property below goes through it to obtain the
        /// factory object.
        /// </summary>
        private readonly IXFactoryResolver xFactoryResolver;
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IPriceRoundService _priceRoundService;
        private readonly IHMeArchiveDictionaryMapper mapper;
        private readonly IKsefAdditionalSettingsRepository _ksefAdditionalSettingsRepository;
        private readonly IKsefAdditionalFieldsOfItemsService _ksefAdditionalFieldsOfItemsService;
        private readonly INotesRepository _notesRepository;
        private readonly IKsefAdditionalInfoRepository _ksefAdditionalInfoRepository;
        private readonly IKsefAdditionalInfoChargeRepository _ksefAdditionalInfoChargeRepository;
        private readonly IKsefAdditionalInfoDeductionRepository _ksefAdditionalInfoDeductionRepository;
        private readonly IKsefAdditionalInfoBatchRepository _ksefAdditionalInfoBatchRepository;
        private readonly IKsefAdditionalInfoBankAccountRepository _ksefAdditionalInfoBankAccountRepository;
        private readonly IKsefAdditionalInfoContractAndOrderRepository _ksefAdditionalInfoContractAndOrderRepository;
        private readonly IKsefAdditionalInfoTransportOrdersRepository _ksefAdditionalInfoTransportOrdersRepository;
        private readonly IKsefAdditionalInfPaymentDueRepository _ksefAdditionalInfPaymentDueRepository;
        private readonly IAdditionalFieldsRepository _additionalFieldsRepository;
        private readonly IOrderOfIssuedDocumentsRepository _orderOfIssuedDocumentsRepository;
        private readonly IDepartmentRepository departmentRepository;
        private readonly IKsefOtherPartyRepository _ksefOtherPartyRepository;
        private readonly PrilaDex.Common.Business.Interfaces.Dictionaries.Repositories.IDictionaryElementsRepository _dictionaryElementsRepository;
        private readonly IFkIntegrationSettingsRepository _fkIntegrationSettingsRepository;
        private readonly IContractorBankAccountRepository _contractorBankAccountRepository;
        private readonly IContractorGlnEoriService _contractorGlnEoriService;
        private readonly IContractorBankAccountService _contractorBankAccountService;
        private readonly IProductRepository productRepository;
        private readonly ISalePositionsDeliveriesRepository _salePositionsDeliveriesRepository;
        private readonly IContractorJstSellerService _contractorJstSellerService;
        private readonly IKsefRelatedDocumentsOwnFieldsService _ksefRelatedDocumentsOwnFieldsService;
        private readonly IKsefCorrespondenceAddressSettingService _ksefCorrespondenceAddressService;
        private readonly IKsefContactInformationSettingService _ksefContactInformationSettingService;
        private readonly IDocumentRootCorrectedPositionRepository _documentRootCorrectedPositionRepository;
        private readonly IKsefPositionUniqueNumberSettingService _ksefPositionUniqueNumberSettingService;
        private readonly ITaxCategoryService _taxCategoryService;
        private readonly IRelatedAdvanceInvoiceRepository _relatedAdvanceInvoiceRepository;
        /// <summary>
        /// Declared `dynamic`, so member access on it is bound at runtime and a wrong member name
        /// fails only when that line executes, not at compile time.
        /// </summary>
        dynamic xDokument;
        /// <summary>
        /// Also late-bound, and kept beside `xDokument` as separate instance state for the document
        /// being corrected.
        /// </summary>
        dynamic xDokumentSpKorygowany;
        /// <summary>
        /// String-keyed values belonging to the current document, stored on the instance so any
        /// member of the partial class can read them without passing them along.
        /// </summary>
        IDictionary<string, object> documentOwnFields;
         /// <summary>
         /// Calls `GetXFactory` on every read rather than caching the result, so each access
         /// returns whatever the resolver supplies at that moment; the value is `dynamic` and
         /// members on it resolve at runtime.
         /// </summary>
         dynamic xFactory {
            get {
                return xFactoryResolver.GetXFactory();
            }
        }

        /// <summary>
        /// Assigns each argument to its field with no null checks, so a missing dependency shows up
        /// only when the member that uses it runs.
        /// </summary>
        public EArchiveInvoiceV3Service(IMetadataDTOFactory metadataDTOFactory, ICompanyDataService companyDataService, IWorkParametersRepository workParametersRepository, IContractorsRepository contractorsRepository, ICountryRepository countryRepository, IXFactoryResolver xFactoryResolver, IDepartmentRepository departmentRepository, IVatRatesRepository vatRatesRepository, ISaleDocumentRepository saleDocumentRepository, IPurchaseDocumentRepository purchaseDocumentRepository, IProductRepository productRepository, IPaymentFormRepository paymentFormsRepository, IBankAccountsRepository bankAccountsRepository, ICashRegistryRepository cashRegistryRepository, ITradeDbContextFactory tradeDbContextFactory,
            IPriceRoundService priceRoundService, IHMeArchiveDictionaryMapper mapper, IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository, IKsefAdditionalFieldsOfItemsService ksefAdditionalFieldsOfItemsService, INotesRepository notesRepository, IKsefAdditionalInfoRepository ksefAdditionalInfoRepository, IKsefAdditionalInfoChargeRepository ksefAdditionalInfoChargeRepository, IKsefAdditionalInfoDeductionRepository ksefAdditionalInfoDeductionRepository, IKsefAdditionalInfoBatchRepository ksefAdditionalInfoBatchRepository, IKsefAdditionalInfoBankAccountRepository ksefAdditionalInfoBankAccountRepository, IKsefAdditionalInfoContractAndOrderRepository ksefAdditionalInfoContractAndOrderRepository, IKsefAdditionalInfoTransportOrdersRepository ksefAdditionalInfoTransportOrdersRepository, IKsefAdditionalInfPaymentDueRepository ksefAdditionalInfPaymentDueRepository, IAdditionalFieldsRepository additionalFieldsRepository, IOrderOfIssuedDocumentsRepository orderOfIssuedDocumentsRepository, IKsefOtherPartyRepository ksefOtherPartyRepository, PrilaDex.Common.Business.Interfaces.Dictionaries.Repositories.IDictionaryElementsRepository dictionaryElementsRepository, IFkIntegrationSettingsRepository fkIntegrationSettingsRepository, IContractorBankAccountRepository contractorBankAccountRepository, IContractorGlnEoriService contractorGlnEoriService, IContractorBankAccountService contractorBankAccountService, ISalePositionsDeliveriesRepository salePositionsDeliveriesRepository, IContractorJstSellerService contractorJstSellerService, IKsefRelatedDocumentsOwnFieldsService ksefRelatedDocumentsOwnFieldsService, IKsefCorrespondenceAddressSettingService ksefCorrespondenceAddressService, IKsefContactInformationSettingService ksefContactInformationSettingService, IDocumentRootCorrectedPositionRepository documentRootCorrectedPositionRepository, IKsefPositionUniqueNumberSettingService ksefPositionUniqueNumberSettingService, ITaxCategoryService taxCategoryService, IRelatedAdvanceInvoiceRepository relatedAdvanceInvoiceRepository) {

            this.metadataDTOFactory = metadataDTOFactory;
            this.companyDataService = companyDataService;
            this.workParametersRepository = workParametersRepository;
            this.contractorsRepository = contractorsRepository;
            this.countryRepository = countryRepository;
            this.xFactoryResolver = xFactoryResolver;
            this.mapper = mapper;
            this.departmentRepository = departmentRepository;
            this.vatRatesRepository = vatRatesRepository;
            this.saleDocumentRepository = saleDocumentRepository;
            this.purchaseDocumentRepository = purchaseDocumentRepository;
            this.productRepository = productRepository;
            this.paymentFormsRepository = paymentFormsRepository;
            this.bankAccountsRepository = bankAccountsRepository;
            this.cashRegistryRepository = cashRegistryRepository;
            this.tradeDbContextFactory = tradeDbContextFactory;
            _priceRoundService = priceRoundService;
            _ksefAdditionalSettingsRepository = ksefAdditionalSettingsRepository;
            _ksefAdditionalFieldsOfItemsService = ksefAdditionalFieldsOfItemsService;
            _notesRepository = notesRepository;
            _ksefAdditionalInfoRepository = ksefAdditionalInfoRepository;
            _ksefAdditionalInfoChargeRepository = ksefAdditionalInfoChargeRepository;
            _ksefAdditionalInfoDeductionRepository = ksefAdditionalInfoDeductionRepository;
            _ksefAdditionalInfoBatchRepository = ksefAdditionalInfoBatchRepository;
            _ksefAdditionalInfoBankAccountRepository = ksefAdditionalInfoBankAccountRepository;
            _ksefAdditionalInfoContractAndOrderRepository = ksefAdditionalInfoContractAndOrderRepository;
            _ksefAdditionalInfoTransportOrdersRepository = ksefAdditionalInfoTransportOrdersRepository;
            _ksefAdditionalInfPaymentDueRepository = ksefAdditionalInfPaymentDueRepository;
            _additionalFieldsRepository = additionalFieldsRepository;
            _orderOfIssuedDocumentsRepository = orderOfIssuedDocumentsRepository;
            _ksefOtherPartyRepository = ksefOtherPartyRepository;
            _dictionaryElementsRepository = dictionaryElementsRepository;
            _fkIntegrationSettingsRepository = fkIntegrationSettingsRepository;
            _contractorBankAccountRepository = contractorBankAccountRepository;
            _contractorGlnEoriService = contractorGlnEoriService;
            _contractorBankAccountService = contractorBankAccountService;
            _salePositionsDeliveriesRepository = salePositionsDeliveriesRepository;
            _contractorJstSellerService = contractorJstSellerService;
            _ksefRelatedDocumentsOwnFieldsService = ksefRelatedDocumentsOwnFieldsService;
            _ksefCorrespondenceAddressService = ksefCorrespondenceAddressService;
            _ksefContactInformationSettingService = ksefContactInformationSettingService;
            _documentRootCorrectedPositionRepository = documentRootCorrectedPositionRepository;
            _ksefPositionUniqueNumberSettingService = ksefPositionUniqueNumberSettingService;
            _taxCategoryService = taxCategoryService;
            _relatedAdvanceInvoiceRepository = relatedAdvanceInvoiceRepository;
        }

        /// <summary>
        /// Returns a new, empty `FakturaV3` on each call, exposed through the `IFakturaDTO`
        /// interface so callers need not depend on the concrete version type.
        /// </summary>
        public IFakturaDTO CreateInvoice() {
            return new FakturaV3();
        }





        #region Jst Seller Data
        /// <summary>
        /// Only a `SaleDocument` triggers a lookup of JST seller settings; any other
        /// `TradeBaseDocument`, for example a purchase document, yields null data and a false flag.
        /// The tuple returns the data as well so the caller can reuse it without a second lookup.
        /// </summary>
        private (bool isInvoiceInNameOfSeller, ContractorJSTSellerDTO jstSellerData) GetJstSellerData(TradeBaseDocument document)
        {
            var jstSellerData = document is SaleDocument
                ? _contractorJstSellerService.GetJstSellerData()
                : null;

            // The flag is true only when data exists and both `IsInvoiceInNameOfSeller` and
            // `IsCorrectRoleId` are set. For example, data with `IsInvoiceInNameOfSeller` true but
            // `IsCorrectRoleId` false gives false, and the company's own data is used instead.
            var isInvoiceInNameOfSeller = jstSellerData != null && jstSellerData.IsInvoiceInNameOfSeller && jstSellerData.IsCorrectRoleId;

            return (isInvoiceInNameOfSeller, jstSellerData);
        }

		/// <summary>
		/// Picks the seller source from the flag computed by `GetJstSellerData`. With the flag
		/// false the company data path is taken; with it true the JST data replaces the company
		/// entirely.
		/// </summary>
		private PodmiotV3 GetSellerForSaleDocument(CompanyData companyData, bool viesTransaction, bool isInvoiceInNameOfSeller, ContractorJSTSellerDTO jstSellerData)
		{
			if (!isInvoiceInNameOfSeller)
			{
				// `viesTransaction` is forwarded so `GetSeller` can account for it, together with
				// a fixed `true` third argument.
				return GetSeller(companyData, viesTransaction, true);
			}
			else
			{
				// On this branch `companyData` and `viesTransaction` are ignored; every seller
				// field comes from `jstSellerData`.
				return GetSellerFromJSTData(jstSellerData);
			}
		}

		/// <summary>
		/// A null argument returns null instead of throwing. Unlike the caller's flag check, a
		/// false `IsInvoiceInNameOfSeller` or `IsCorrectRoleId` raises an `ArgumentException` with
		/// a user-facing message. When reached from `GetSellerForSaleDocument`, both flags are
		/// already true, so these throws are not hit on that path.
		/// </summary>
		private PodmiotV3 GetSellerFromJSTData(ContractorJSTSellerDTO jst) {
            if (jst == null) return null;

            if (!jst.IsInvoiceInNameOfSeller)
                throw new ArgumentException("Wystawianie faktury w imieniu sprzedawcy: Brak uzupełnionych danych.");

            if (!jst.IsCorrectRoleId)
                throw new ArgumentException("Wystawianie faktury w imieniu sprzedawcy: Brak wybranej roli lub rola jest niepoprawna.");


            // The same country code is used for the identification data and the address, so the
            // two always agree.
            var countryCode = jst.SellerCountryCode;
            // A tax prefix is derived from `SellerNipUe` only for a VIES seller; otherwise it
            // stays null and `FormatNIP` below receives a null prefix.
            var s = new PodmiotV3() {
                PrefixPodatnika = jst.IsSellerVies ? KsefContractFormater.GetPrefixFromNIP(jst.SellerNipUe) : null,
                
            };

            // `NIP` is formatted with the prefix computed just above, so `PrefixPodatnika` must be
            // set before this block. `KodKraju` is copied even when it is null or empty.
            s.DaneIdentyfikacyjne = new PodmiotV3.TDaneIdentyfikacyjneV3() {
                NIP = KsefContractFormater.FormatNIP(jst.SellerNip, s.PrefixPodatnika),
                PelnaNazwa = jst.SellerName,
                KodKraju = countryCode
            };

            // No address is produced without a country code, even if street or city are filled; in
            // that case `Adres` is left at whatever `PodmiotV3` initialises it to.
            if (!string.IsNullOrEmpty(countryCode))
            {
                // An address is built if at least one of the five parts is non-empty. For example,
                // with only a city and country code set, `Adres` is still created.
                if (!string.IsNullOrEmpty(jst.SellerAddressStreet)
                    || !string.IsNullOrEmpty(jst.SellerAddressHouseNo)
                    || !string.IsNullOrEmpty(jst.SellerAddressApartmentNo)
                    || !string.IsNullOrEmpty(jst.SellerAddressPostCode)
                    || !string.IsNullOrEmpty(jst.SellerAddressCity))
                {
                    // All parts are merged by `GetFullAddress` into the single line `AdresL1`, and
                    // no second address line is filled here.
                    s.Adres = new AdresV3() {
                        KodKraju = countryCode,
                        AdresL1 = GetFullAddress(jst.SellerAddressStreet,
                                                 jst.SellerAddressHouseNo,
                                                 jst.SellerAddressApartmentNo,
                                                 jst.SellerAddressPostCode,
                                                 jst.SellerAddressCity)
                    };
                }
            }

            // Returns the populated party. Its address is set only when both the country code and
            // at least one address part were present.
            return s;
		}

		#endregion

	}
}
