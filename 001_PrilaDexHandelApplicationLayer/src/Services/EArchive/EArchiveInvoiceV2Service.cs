/*
 * Builds an e-archive invoice object for one sale or purchase document, chosen by id and an enum
 * that says which kind it is. FillInvoice reads the document through the metadata DTO factory and
 * loads its classification dimension values into an instance dictionary. It also opens a matching
 * dynamic document object through xFactory, then fetches company data as of the issue date and
 * fills each section of the FakturaV2 from the document and that company data. The dynamic objects
 * and the own-fields dictionary are instance fields shared by the fill steps, so two FillInvoice
 * calls running at once on one instance would overwrite each other's state. COM objects are
 * released in a finally block whether or not filling succeeds.
 */
using Microsoft.Extensions.Logging;
using PrilaDex.Common.Business.Interfaces.Dictionaries.Repositories;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Database.Filtering;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DAO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Repositories.Departments;
using PrilaDex.Handel.Interfaces.Repositories.Purchases;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Contractors;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.Interfejs;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using VatRate = PrilaDex.Handel.BusinessLayer.Entities.VatRate;
using PurchaseDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.PurchaseDocument;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV2Service : Interfaces.EArchive.IEArchiveInvoiceService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly ICompanyDataService companyDataService;
        private readonly IWorkParametersRepository workParametersRepository;
        private readonly IContractorsRepository contractorsRepository;
        private readonly ICountryRepository countryRepository;
        private readonly IXFactoryResolver xFactoryResolver;
        /// <summary>
        /// Asks the resolver again on every access; nothing is cached here, so each use of xFactory
        /// gets whatever GetXFactory returns at that moment.
        /// </summary>
        private dynamic xFactory
        {
            get { return xFactoryResolver.GetXFactory(); }
        }

        private readonly IHMeArchiveDictionaryMapper mapper;
        private readonly IDepartmentRepository departmentRepository;
        private readonly IVatRatesRepository vatRatesRepository;
        private readonly ISaleDocumentRepository saleDocumentRepository;
        private readonly IPurchaseDocumentRepository purchaseDocumentRepository;
        private readonly IProductRepository productRepository;
        private readonly IPaymentFormRepository paymentFormsRepository;
        private readonly IBankAccountsRepository bankAccountsRepository;
        private readonly ICashRegistryRepository cashRegistryRepository;
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IPriceRoundService _priceRoundService;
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
        private readonly IKsefOtherPartyRepository _ksefOtherPartyRepository;
        private readonly IDictionaryElementsRepository _dictionaryElementsRepository;
        private readonly IContractorBankAccountRepository _contractorBankAccountRepository;
        private readonly IContractorGlnEoriService _contractorGlnEoriService;

        /// <summary>
        /// Only stores the injected dependencies, with no null checks; a null argument surfaces
        /// later, when the code first uses that field.
        /// </summary>
        public EArchiveInvoiceV2Service(
            IMetadataDTOFactory metadataDTOFactory, ICompanyDataService companyDataService,
            IWorkParametersRepository workParametersRepository, IContractorsRepository contractorsRepository,
            ICountryRepository countryRepository,
            IXFactoryResolver xFactoryResolver,
            IDepartmentRepository departmentRepository, IVatRatesRepository vatRatesRepository,
            ISaleDocumentRepository saleDocumentRepository,
            IPurchaseDocumentRepository purchaseDocumentRepository, IProductRepository productRepository, 
            IPaymentFormRepository paymentFormsRepository, IBankAccountsRepository bankAccountsRepository, 
            ICashRegistryRepository cashRegistryRepository, ITradeDbContextFactory tradeDbContextFactory,
            IPriceRoundService priceRoundService,IHMeArchiveDictionaryMapper mapper, IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
            IKsefAdditionalFieldsOfItemsService ksefAdditionalFieldsOfItemsService, INotesRepository notesRepository, IKsefAdditionalInfoRepository ksefAdditionalInfoRepository, IKsefAdditionalInfoChargeRepository ksefAdditionalInfoChargeRepository, IKsefAdditionalInfoDeductionRepository ksefAdditionalInfoDeductionRepository, IKsefAdditionalInfoBatchRepository ksefAdditionalInfoBatchRepository, IKsefAdditionalInfoBankAccountRepository ksefAdditionalInfoBankAccountRepository, IKsefAdditionalInfoContractAndOrderRepository ksefAdditionalInfoContractAndOrderRepository, IKsefAdditionalInfoTransportOrdersRepository ksefAdditionalInfoTransportOrdersRepository, IKsefAdditionalInfPaymentDueRepository ksefAdditionalInfPaymentDueRepository, IAdditionalFieldsRepository additionalFieldsRepository, IOrderOfIssuedDocumentsRepository orderOfIssuedDocumentsRepository, IKsefOtherPartyRepository ksefOtherPartyRepository, IDictionaryElementsRepository dictionaryElementsRepository, IContractorBankAccountRepository contractorBankAccountRepository, IContractorGlnEoriService contractorGlnEoriService)
        {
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
            this._priceRoundService = priceRoundService;
            this._ksefAdditionalSettingsRepository = ksefAdditionalSettingsRepository;
            this._ksefAdditionalFieldsOfItemsService = ksefAdditionalFieldsOfItemsService;
            this._notesRepository = notesRepository;
            this._ksefAdditionalInfoRepository = ksefAdditionalInfoRepository;
            this._ksefAdditionalInfoChargeRepository = ksefAdditionalInfoChargeRepository;
            this._ksefAdditionalInfoDeductionRepository = ksefAdditionalInfoDeductionRepository;
            this._ksefAdditionalInfoBatchRepository = ksefAdditionalInfoBatchRepository;
            this._ksefAdditionalInfoBankAccountRepository = ksefAdditionalInfoBankAccountRepository;
            this._ksefAdditionalInfoContractAndOrderRepository = ksefAdditionalInfoContractAndOrderRepository;
            this._ksefAdditionalInfoTransportOrdersRepository = ksefAdditionalInfoTransportOrdersRepository;
            this._ksefAdditionalInfPaymentDueRepository = ksefAdditionalInfPaymentDueRepository;
            this._additionalFieldsRepository = additionalFieldsRepository;
            this._orderOfIssuedDocumentsRepository = orderOfIssuedDocumentsRepository;
            this._ksefOtherPartyRepository = ksefOtherPartyRepository;
            this._dictionaryElementsRepository = dictionaryElementsRepository;
            this._contractorBankAccountRepository = contractorBankAccountRepository;
            this._contractorGlnEoriService = contractorGlnEoriService;
        }

        /// <summary>
        /// Tworzy nowy obiekt faktury / paragonu
        /// </summary>
        /// <returns></returns>
        public Symfonia.PL.Common.eArchive.DTO.IFakturaDTO CreateInvoice()
        {
            // FillInvoice casts its argument with as FakturaV2, so only a FakturaV2, such as one
            // made here, can be filled; any other IFakturaDTO gives a null fv and fails at the
            // first section assignment.
            return new Symfonia.PL.Common.eArchive.DTO.FakturaV2();
        }

        /// <summary>
        /// Holds the dynamic document loaded for the current FillInvoice call; it is set per call
        /// and released and reset to null in that call's finally block.
        /// </summary>
        private dynamic xDokument = null;
        /// <summary>
        /// Released and reset in FillInvoice's finally block like xDokument, so whatever a fill
        /// step stores here is not carried over to the next call.
        /// </summary>
        private dynamic xDokumentSpKorygowany = null;
        private List<VatRate> vatRates = null;
        //create field for own fields
        private IDictionary<string, object> documentOwnFields;

        /// <summary>
        /// Uzupełnia dane obiektu faktury
        /// </summary>
        /// <param name="invoice"></param>
        /// <param name="id">id dokumentu</param>
        /// <param name="invoiceBoundType">typ dokumentu</param>
        public void FillInvoice(Symfonia.PL.Common.eArchive.DTO.IFakturaDTO invoice, int id, InvoiceBoundEnumType invoiceBoundType)
        {
            // The try/finally makes the COM release below run even when reading the document or
            // filling a section throws.
            try
            {
                // Callers must pass SprzedażA or ZakupA: for any other value neither branch runs,
                // document stays null and the IssueDate access further down throws.
                TradeBaseDocument document = null;
                if (invoiceBoundType == InvoiceBoundEnumType.SprzedażA)
                {
                    document = metadataDTOFactory.Empty<SaleDocument>();
                    // Read loads the document by id; the own-field lookup then uses the Id read
                    // back from the document, not the raw argument.
                    document.Read(id);
                    documentOwnFields = GetDocumentOwnFields(document.Id.Value, invoiceBoundType);
                    // The dynamic object is loaded with a filter string, so id 42 becomes "id=42";
                    // the sale branch uses BDokumentSp and the purchase branch BDokumentZk.
                    xDokument = xFactory.NewObject("BDokumentSp");
                    xDokument.Load($"id={id}");
                }

                if (invoiceBoundType == InvoiceBoundEnumType.ZakupA)
                {
                    document = metadataDTOFactory.Empty<PurchaseDocument>();
                    document.Read(id);
                    documentOwnFields = GetDocumentOwnFields(document.Id.Value, invoiceBoundType);
                    xDokument = xFactory.NewObject("BDokumentZk");
                    xDokument.Load($"id={id}");
                }

                var fv = invoice as FakturaV2;

                // Company data is taken as of the document's issue date; if that date is null,
                // GetValueOrDefault passes default(DateTime) instead.
                var companyData = companyDataService.GetCompanyData(document.IssueDate.Value.GetValueOrDefault());
                // The VIES flag is computed once from the contractor and company data, then passed
                // to the seller, buyer and correction builders so that all three agree.
                var isViesTransaction = IsViesTransaction(document.ContractorId.Value, companyData);

                // For a sale the company is the seller and the document's contractor is the buyer.
                if (invoiceBoundType == InvoiceBoundEnumType.SprzedażA)
                {
                    fv.Sprzedawca = GetSeller(companyData, isViesTransaction);
                    fv.Nabywca = GetBuyer(document, isViesTransaction, true);
                }

                // For a purchase the roles swap: GetBuyer, given the same document, builds the
                // seller side and the company becomes the buyer.
                if (invoiceBoundType == InvoiceBoundEnumType.ZakupA)
                {
                    fv.Sprzedawca = GetBuyer(document, isViesTransaction, true);
                    fv.Nabywca = GetSeller(companyData, isViesTransaction);
                }

                // The remaining sections all come from the same document and company data; each
                // builder's result is assigned straight onto fv.
                fv.Naglowek = GetHeader(document, companyData);

                fv.Adnotacje = GetAdnotations(document);

                // The bound type is passed so that the correction builder can tell whether the
                // corrected document is a sale or a purchase.
                fv.Korekta = GetCorrectedDocument(document, isViesTransaction, companyData, invoiceBoundType);

                fv.PodsumowanieVat = GetVatSummary(document);

                fv.Platnosc = GetPayment(document);

                fv.Stopka = GetFooter(companyData, document);

                fv.TrzeciPodmiot = GetThirdParty(document);
                fv.Rozliczenie = GetSettlement(document);

                // These two calls write into fv themselves instead of returning a section, so they
                // run after everything else is set.
                SetTransactionConditions(fv, document);
                
                SetPositionsAndOrder(fv, document);
            }
            finally
            {
                // FinalReleaseComObject drops the runtime wrapper's reference count to zero, which
                // releases the COM object at once; setting the field to null keeps a later call
                // from touching the released object.
                if (xDokument != null)
                {
                    Marshal.FinalReleaseComObject(xDokument);
                    xDokument = null;
                }

                if (xDokumentSpKorygowany != null)
                {
                    Marshal.FinalReleaseComObject(xDokumentSpKorygowany);
                    xDokumentSpKorygowany = null;
                }
            }
        }

        /// <summary>
        /// Chooses the purchase or sale repository by bound type and uses only the first row it
        /// returns. With no rows, or with any other type, the result is an empty dictionary. If the
        /// first row is not an IDictionary&lt;string, object&gt;, the as cast makes the result
        /// null.
        /// </summary>
        private IDictionary<string, object> GetDocumentOwnFields(int id, InvoiceBoundEnumType invoiceBoundType)
        {
            IDictionary<string, object> ownFields = new Dictionary<string, object>();
            var documentOwnFields = invoiceBoundType == InvoiceBoundEnumType.ZakupA
                ? this.purchaseDocumentRepository.GetPurchaseDocumentClassificationsDimensionsValues(id)
                : invoiceBoundType == InvoiceBoundEnumType.SprzedażA
                    ? saleDocumentRepository.GetSaleDocumentClassificationsDimensionsValues(id)
                    : null;
            if (documentOwnFields != null && documentOwnFields.Count > 0)
            {
                // Only the first row counts; any further rows the repository returns are ignored.
                ownFields = documentOwnFields[0] as IDictionary<string, object>;
            }

            return ownFields;

        }

        /// <summary>
        /// Looks up a dimension value by its name with the "CDim_" prefix added, so "Region" is
        /// read from key "CDim_Region". It returns null when the key is missing or when no own
        /// fields were loaded.
        /// </summary>
        private object GetDocumentOwnFieldValue(string name)
        {
            object result = null;
            // Guards against the null that GetDocumentOwnFields returns when the first row is not
            // a string-keyed dictionary.
            if (documentOwnFields != null)
                documentOwnFields.TryGetValue("CDim_" + name, out result);
            return result;
        }

        /// <summary>
        /// Writes obj as indented JSON to a text file beside the executing assembly, named from id
        /// and name: id 15 and name "fv" give "15-fv.txt". An existing file with that name is
        /// overwritten.
        /// </summary>
        private void SaveObjToText(int id, string name, object obj)
        {
            string json = JsonConvert.SerializeObject(obj, Formatting.Indented);

            // The directory comes from the assembly's file location, not from the current working
            // directory, so the output path does not depend on where the process was started.
            File.WriteAllText(Path.Combine(new FileInfo(Assembly.GetExecutingAssembly().Location).Directory.ToString(), $"{id}-{name}.txt"), json);
        }

    }
}
