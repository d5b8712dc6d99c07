/*
 * Builds an e-archive invoice DTO for one sale document by combining the document row from the
 * sale document repository with a COM document object created through a dynamic factory, plus
 * company data, the document's own fields and a procedure marker. The public FillInvoice hands the
 * work to a private overload, which loads per-document state into instance fields and then calls
 * the assign steps in a fixed order. Its finally block releases the COM objects and clears the
 * cached VAT rates. Because this state lives in fields, concurrent calls on one instance would
 * overwrite each other's data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Forte.Handel.DAL;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Core.Interfaces.Services.Documents;
using PrilaDex.Handel.Enums.SaleDocuments;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Repositories.Departments;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Interfaces.Services.Orders;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using Symfonia.PL.Common.eArchive.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV1Service : IEArchiveInvoiceService
    {
        private readonly ISaleDocumentRepository saleDocumentRepository;
        private readonly ICompanyDataService companyDataService;
        private readonly IDepartmentRepository departmentRepository;
        private readonly IRelatedDocumentsService relatedDocumentsService;
        private readonly IForeignOrdersService foreignOrderService;
        private readonly IWorkParametersRepository workParametersRepository;
        private readonly IBankAccountsRepository bankAccountsRepository;
        private readonly ICashRegistryRepository cashRegistryRepository;
        private readonly IVatRatesRepository vatRatesRepository;
        private readonly IVatRatesSequentialCalculator sequentialVatRatesCalculator;
        private readonly ICountryRepository countryRepository;
        private readonly IContractorsRepository contractorsRepository;
        private readonly IPaymentFormRepository paymentFormsRepository;
        private readonly IXFactoryResolver xFactoryResolver;
        /// <summary>
        /// Calls the resolver on every access, so each use may get a fresh factory reference rather
        /// than a cached one.
        /// </summary>
        private dynamic xFactory => xFactoryResolver.GetXFactory();
        /// <summary>
        /// vatRates and the fields below hold state for the invoice currently being filled; the
        /// public FillInvoice resets the COM objects and vatRates after each call.
        /// </summary>
        private List<VatRate> vatRates;
        private CompanyData companyData;
        private IDictionary<string, object> saleDocumentOwnFields;
        private dynamic xDokumentSp;
        /// <summary>
        /// Released and nulled in the same finally block as xDokumentSp whenever it is non-null.
        /// </summary>
        private dynamic xDokumentSpKorygowany;
        /// <summary>
        /// Holds the first JpkV7 code that names an OznaczenieProcedury member, or null when none
        /// matches.
        /// </summary>
        private OznaczenieProcedury? procedure;
        private readonly IHMeArchiveDictionaryMapper mapper;

        public EArchiveInvoiceV1Service(
            ISaleDocumentRepository saleDocumentRepository,
            ICompanyDataService companyDataService,
            IDepartmentRepository departmentRepository,
            IRelatedDocumentsService relatedDocumentsService,
            IForeignOrdersService foreignOrderService,
            IWorkParametersRepository workParametersRepository,
            IBankAccountsRepository bankAccountsRepository,
            ICashRegistryRepository cashRegistryRepository,
            IVatRatesRepository vatRatesRepository,
            IVatRatesSequentialCalculator sequentialVatRatesCalculator,
            ICountryRepository countryRepository,
            IContractorsRepository contractorsRepository,
            IPaymentFormRepository paymentFormsRepository,
            IXFactoryResolver xFactoryResolver,
            IHMeArchiveDictionaryMapper mapper)
        {
            this.saleDocumentRepository = saleDocumentRepository;
            this.companyDataService = companyDataService;
            this.departmentRepository = departmentRepository;
            this.relatedDocumentsService = relatedDocumentsService;
            this.mapper = mapper;
            this.foreignOrderService = foreignOrderService;
            this.workParametersRepository = workParametersRepository;
            this.bankAccountsRepository = bankAccountsRepository;
            this.cashRegistryRepository = cashRegistryRepository;
            this.vatRatesRepository = vatRatesRepository;
            this.sequentialVatRatesCalculator = sequentialVatRatesCalculator;
            this.countryRepository = countryRepository;
            this.contractorsRepository = contractorsRepository;
            this.paymentFormsRepository = paymentFormsRepository;
            this.xFactoryResolver = xFactoryResolver;
        }

        public IFakturaDTO CreateInvoice()
            => new Faktura();

        /// <summary>
        /// The DTO must be a Faktura, such as the one CreateInvoice returns; for any other type the
        /// cast passes null on.
        /// </summary>
        public void FillInvoice(IFakturaDTO invoice, int id, InvoiceBoundEnumType invoiceBoundType)
        {
            try
            {
                FillInvoice(invoice as Faktura, id);
            }
            finally
            {
                // FinalReleaseComObject drops all wrapper references so the COM object is freed
                // now rather than at garbage collection. Nulling the field stops a later call from
                // touching a released wrapper.
                if (xDokumentSp != null)
                {
                    Marshal.FinalReleaseComObject(xDokumentSp);
                    xDokumentSp = null;
                }

                if (xDokumentSpKorygowany != null)
                {
                    Marshal.FinalReleaseComObject(xDokumentSpKorygowany);
                    xDokumentSpKorygowany = null;
                }

                // Cleared so the next invoice does not reuse rates from this document.
                vatRates = null;
            }
        }

        private void FillInvoice(Faktura invoice, int id)
        {
            var documentDBO = saleDocumentRepository.Get(id);

            xDokumentSp = xFactory.NewObject("BDokumentSp");
            // The COM object loads by a filter string. For id 42 the filter is "id=42", so it
            // reads the same record as documentDBO.
            xDokumentSp.Load(string.Format("id={0}", id));

            saleDocumentOwnFields = GetDocumentOwnFields(documentDBO.Id);
            procedure = GetProcedure(documentDBO);

            // Company data is taken as of the issue date; when the document has none, the current
            // time is used instead.
            companyData = companyDataService.GetCompanyData(documentDBO.IssueDate ?? DateTime.Now);

            AssignCompanyDataToSprzedawca(invoice, documentDBO);
            AssignContractorToNabywca(invoice, documentDBO);
            // Fills details on invoice.Nabywca, so it must run after AssignContractorToNabywca has
            // set the buyer.
            AssignContractorInformation(invoice.Nabywca, documentDBO);
            CheckVatRatesForDocumentPositions(documentDBO);
            AssignNaglowek(invoice, documentDBO);
            AssignVatSummary(invoice, documentDBO);
            AssignAdnotations(invoice, documentDBO);
            AssignPayment(invoice, documentDBO);
           
            // The mapper classifies the base type as an int. Advance invoices get contract
            // information instead of item lines; every other type gets its lines from the sale
            // document.
            if (mapper.IsAdvanceInvoice((int)documentDBO.BaseType))
                AssignContractInformation(invoice, documentDBO);
            else
                AssignInvoiceItemsFromSaleDocument(invoice, documentDBO);

            // Runs for every document type, after the lines or contract information are set.
            AssignCorrectedDocument(invoice, documentDBO);
        }

        private OznaczenieProcedury? GetProcedure(SaleDocumentDBO saleDocumentDTO)
        {
            OznaczenieProcedury? result = null;

            // A null or empty JpkV7 leaves the result null.
            if (!string.IsNullOrEmpty(saleDocumentDTO.JpkV7))
            {
                // Parts are not trimmed, and Enum.IsDefined with a string matches only exact,
                // case-sensitive member names. So " X" with a leading space or a numeric text
                // never matches.
                var split = saleDocumentDTO.JpkV7.Split(',');
                foreach (var part in split)
                {
                    // Stops at the first match. For "A,B,C" where only B and C are members, the
                    // result is B.
                    if (result != null)
                        break;

                    if (Enum.IsDefined(typeof(OznaczenieProcedury), part))
                        result = (OznaczenieProcedury)Enum.Parse(typeof(OznaczenieProcedury), part);
                }
            }

            return result;
        }
    }
}
