/*
 * Writes a purchase document DTO into a document generator from the factory and saves it as an
 * edit of the document with the stored id. Save drives the flow: PrepareIORecDocument sets the
 * header fields and calls the other helpers, which add bank account, VAT register, reverse-charge
 * and VAT-value data plus one "Pozycja dokumentu" section per changed position. After a successful
 * edit it stores custom fields and re-reads the DTO. Each helper takes the generator and returns
 * it, so fields land in the order of the calls. Any exception is shown as a warning, and the
 * generator is disposed on every path once created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.DataPersistence;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Models;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Repositories.Departments;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.LockService.Interfaces;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Core.Interfaces.Repositories.VatRegisters;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using ICustomFieldsService = PrilaDex.Handel.Interfaces.Metadata.Repositories.ICustomFieldsService;
using IProductRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository;
using System.IO;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Reflection;
using PurchaseDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.PurchaseDocument;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Adds purchase-specific field mapping on top of the shared IORecService helpers and the base
    /// fields it inherits.
    /// </summary>
    public class PurchaseDocumentIORecService : IORecService, IPurchaseDocumentIORecService
    {
        /// <summary>
        /// Creates the generator that every Save call fills and then disposes.
        /// </summary>
        private readonly IHmfPurchaseDocumentFactory hmfPurchaseDocumentFactory;
        /// <summary>
        /// Opens a short-lived database context for each VAT register lookup.
        /// </summary>
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IContractorBankAccountRepository contractorBankAccountRepository;

        /// <summary>
        /// Passes most dependencies to the base class and keeps only the three purchase-specific
        /// ones in fields.
        /// </summary>
        public PurchaseDocumentIORecService(
            IAdditionalFieldsRepository additionalFieldsRepository,
            ICashRegistryRepository cashRegistryRepository,
            IContractorsRepository contractorsRepository,
            ICustomFieldsService customFieldsService,
            IDepartmentRepository departmentRepository,
            IHmfSaleDocFactory hmfSaleDocFactory,
            IHmfOrderFactory hmfOrderFactory,
            ILockService lockService,
            IPaymentFormRepository paymentFormsRepository,
            IProductRepository productRepository,
            IVatRegistersRepository saleVatRegistersRepository,
            IShowMessage showMessage,
            IVatRatesRepository vatRatesRepository,
            IAdvanceInvoiceSettlementForeignOrderRepository relationsRepository,
            IAdvanceInvoiceSettlementPositionsRepository advanceInvoiceSettlementPositionsRepository,
            IMetadataDTOFactory metadataDTOFactory,
            IForeignOrderPositionDivisionService foreignOrderPositionDivisionService,
            IDataMetadataService dataMetadataService,
            IHmfPurchaseDocumentFactory hmfPurchaseDocumentFactory, 
            ITradeDbContextFactory tradeDbContextFactory, 
            IContractorBankAccountRepository contractorBankAccountRepository,
            ITradePositionsRepository tradePositionsRepository
        ) : base(
            additionalFieldsRepository,
            cashRegistryRepository,
            contractorsRepository,
            customFieldsService,
            departmentRepository,
            hmfSaleDocFactory,
            hmfOrderFactory,
            lockService,
            paymentFormsRepository,
            productRepository,
            saleVatRegistersRepository,
            showMessage,
            vatRatesRepository,
            relationsRepository,
            advanceInvoiceSettlementPositionsRepository,
            foreignOrderPositionDivisionService,
            dataMetadataService,
            tradePositionsRepository)
        {
            this.hmfPurchaseDocumentFactory = hmfPurchaseDocumentFactory;
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.contractorBankAccountRepository = contractorBankAccountRepository;
        }
        /// <summary>
        /// Returns the saved document id, or 0 when the generator cannot be created, preparation
        /// yields null, the document has no id, the edit fails or an exception is caught.
        /// </summary>
        public int Save(PurchaseDocument purchaseDocument, int nOptimization = 0)
        {
            // A null generator returns 0 at once, before the try, so there is nothing to dispose.
            IHmfDocumentGenerator ioRecDocument = hmfPurchaseDocumentFactory.CreateNew();
            if (ioRecDocument == null) { return 0; }

            try
            {
                ioRecDocument = PrepareIORecDocument(ioRecDocument, purchaseDocument);
                if (ioRecDocument == null)
                {
                    return 0;
                }
                int nRes;
                // The generator holds the id as a string after preparation; text that does not
                // parse leaves nRes at 0.
                int.TryParse((string)ioRecDocument.GetField("id"), out nRes);

                // A document without a stored id stops here with 0, so only existing documents go
                // on to the edit.
                if (nRes == 0) { return 0; }
                lockService.Release(DocumentLock(16, nRes));
                // Edit returns 0 on success, which keeps the id; any other result becomes 0. For
                // example, id "125" with Edit returning 0 gives 125, and Edit returning 3 gives 0.
                nRes = nRes == 0 ? ioRecDocument.Create() : ioRecDocument.Edit(true, nOptimization) == 0 ? nRes : 0;
                if (nRes <= 0) { return 0; }

                // The XML metadata for the document and for its positions is loaded only after a
                // successful edit, because custom fields need the stored document.
                var purchaseDocumentXDoc = dataMetadataService.GetDataMetadataXDoc("PurchaseDocument");
                var purchasePositionXDoc = dataMetadataService.GetDataMetadataXDoc("PurchasePosition");

                Save_CustomFields(purchaseDocument, purchaseDocumentXDoc, purchasePositionXDoc);
                // Calls Read on the passed DTO with the stored id after the custom fields are
                // saved.
                purchaseDocument.Read(nRes, null);
                return nRes;
            }
            catch (Exception e)
            {
                // Failures are turned into a warning and Save falls through to return 0, so
                // callers see no exception.
                showMessage.ShowWarning(e.Message, null);
            }
            finally
            {
                // Runs on the early returns as well, so the generator is disposed on every path
                // after it was created.
                ioRecDocument.Dispose();
            }
            return 0;
        }

        /// <summary>
        /// The order is fixed: base and contractor fields, then header fields, then the sections,
        /// with positions and the VAT value section last.
        /// </summary>
        private IHmfDocumentGenerator PrepareIORecDocument(IHmfDocumentGenerator ioRecDocument, PurchaseDocument purchaseDocument)
        {
            ioRecDocument = PrepareIoRecBaseDocument(ioRecDocument, purchaseDocument);
            ioRecDocument = PrepareIoRecDocumentTradeBaseDocumentContractorData(ioRecDocument, purchaseDocument);

            // Dates go through the inherited ConvertDateToString, so they are written as strings.
            ioRecDocument.SetField("dataWplywu", ConvertDateToString(purchaseDocument.ReceivedDate));
            ioRecDocument.SetField("numerObcy", purchaseDocument.ForeignDocumentNumber.Value);
            ioRecDocument.SetField("dataZakupu", ConvertDateToString(purchaseDocument.OperationDate));
            ioRecDocument.SetField("dataWystawieniaObca", ConvertDateToString(purchaseDocument.ForeignDocumentDate));
            ioRecDocument.SetField("terminPlatnosci", ConvertDateToString(purchaseDocument.PaymentDeadline));
            ioRecDocument.SetField("rodzajCeny", purchaseDocument.PriceKind.Value);
            ioRecDocument.SetField("naliczanieVAT", purchaseDocument.CalculateVatMethod.Value);
            // A missing currency is written as an empty string, and a missing exchange rate as 0.
            ioRecDocument.SetField("waluta", purchaseDocument.Currency?.Value ?? string.Empty);
            ioRecDocument.SetField("kurs", purchaseDocument.ExchangeRate?.Value ?? 0);
            ioRecDocument.SetField("dataRejestrVAT", ConvertDateToString(purchaseDocument.InRegisterDate));
            ioRecDocument.SetField("kursDoch", purchaseDocument.ExchangeRatePIT?.Value ?? 0);
            // Boolean flags are written as the strings "1" or "0".
            ioRecDocument.SetField("splitPayment", purchaseDocument.SplitPayment.Value ? "1" : "0");
            ioRecDocument.SetField("forceSP", purchaseDocument.VoluntarySplitPayment.Value ? "1" : "0");
            ioRecDocument.SetField("whiteList", purchaseDocument.TaxpayerRegistry.Value ? "1" : "0");
            ioRecDocument.SetField("isIssuedByBuyer", purchaseDocument.IsIssuedByBuyer.Value ? "1": "0");
            ioRecDocument = AddKsefInformation(ioRecDocument, purchaseDocument);
            ioRecDocument = AddJpkV7Information(ioRecDocument, purchaseDocument);
            // Receives the contractor id and bank account id; the bank account number is looked up
            // rather than taken from the DTO.
            ioRecDocument = AddBankAccountInformation(ioRecDocument, purchaseDocument.ContractorId.Value, purchaseDocument.BankAccountId.Value);
            ioRecDocument = AddVatRegisterInformation(ioRecDocument, purchaseDocument.PurchaseRegister.Value);
            ioRecDocument = AddReverseChargeInformations(ioRecDocument, purchaseDocument.DueRegisterId.Value);
            ioRecDocument = PreparePayRegisterSection(ioRecDocument, purchaseDocument.PayRegistryId.Value);
            // The payment form section is given the payment deadline together with the payment
            // form id.
            ioRecDocument = PreparePaymentFormSection(ioRecDocument, purchaseDocument.PaymentFormClientId.Value, purchaseDocument.PaymentDeadline.Value);
            ioRecDocument = PrepareIoRecPurchasePositions(ioRecDocument, purchaseDocument);
            ioRecDocument = PrepareValueVatSection(ioRecDocument, purchaseDocument);

            return ioRecDocument;
        }

        /// <summary>
        /// Writes a position section only for positions that carry a modification status; unchanged
        /// positions are left out.
        /// </summary>
        private IHmfDocumentGenerator PrepareIoRecPurchasePositions(IHmfDocumentGenerator ioRecDocument, PurchaseDocument purchaseDocument)
        {
            var purchasePositions = purchaseDocument.DocumentPositions.GetItems<PurchasePositionLight>(PurchasePositionLight.Props);

            // In ChangedPositions mode, the ids of all positions read are passed to the inherited
            // delete helper before any position section is written.
            if (purchaseDocument.GetDataTransferMode() == DataTransferMode.ChangedPositions)
            {
                ioRecDocument = PrepareIoRecDoc_DeletePositions(ioRecDocument, purchaseDocument, purchasePositions.Select(x => x.Id));
            }

            foreach (var position in purchasePositions)
            {
                var purchasePosition = (PurchasePosition)position;
                var changeType = purchasePosition.GetModificationStatus();
                // A null status means the position was not changed, so no section is begun for it.
                if (!changeType.HasValue)
                {
                    continue;
                }

                ioRecDocument.BeginSection("Pozycja dokumentu");

                // A deleted position needs only the delete flag and its Id; the other fields are
                // skipped and the section is closed at once.
                if (changeType == XmlElementChangeType.Deleted)
                {
                    ioRecDocument.SetField("Usun", "1");
                    ioRecDocument.SetField("Id", position.Id);
                    ioRecDocument.EndSection();
                    continue;
                }

                ioRecDocument = PrepareIoRecBasePositions(ioRecDocument, position);
                ioRecDocument.SetField("przelicznik", position.ConversionFactorUoM);
                ioRecDocument.SetField("ilosc_ewid", position.EvidenceQuantity);

                // Price kind 1 writes gross price and value; any other value writes net. For
                // example, price 100 net and 123 gross gives 123 when the kind is 1 and 100
                // otherwise.
                var priceKind = purchaseDocument.PriceKind.Value == 1;

                ioRecDocument.SetField("cena", priceKind ? position.PriceGross : position.Price);
                ioRecDocument.SetField("wartosc", priceKind ? position.ValueGross : position.Value);
                ioRecDocument = PrepareVatRateSection(ioRecDocument, position.VatRateId);
                ioRecDocument.SetField("schematKs", position.AccountingPattern);
                // VAT value and purchase cost are taken in their PLN fields, whatever the document
                // currency.
                ioRecDocument.SetField("wartoscVAT", position.ValueVatPLN);
                ioRecDocument.SetField("kosztZakupu", position.CostPLN);
                ioRecDocument.SetField("vat50", position.Vat50 ? 1 : 0);
                ioRecDocument.SetField("odwrotneObc", position.OO ? 1 : 0);
                ioRecDocument.SetField("rejestrVat2", position.DueRegister.GetValueOrDefault());
                // A null or zero tax category writes the inherited EmptyValue instead of "0".
                ioRecDocument.SetField("katPodatkowa", position.TaxCategoryId.GetValueOrDefault() == 0 ? EmptyValue : position.TaxCategoryId.ToString());
                ioRecDocument.EndSection();
            }

            return ioRecDocument;
        }

        /// <summary>
        /// Looks up the purchase VAT register by id and writes its code; an unknown id writes an
        /// empty string. SingleOrDefault throws if more than one row matches, and Save catches that
        /// as a warning.
        /// </summary>
        private IHmfDocumentGenerator AddVatRegisterInformation(IHmfDocumentGenerator ioRecDocument, int vatRegisterId)
        {
            using (var dbContext = tradeDbContextFactory.Create())
            {
                var vatRegister = dbContext.Set<PurchaseVatRegister>().SingleOrDefault(x => x.Id == vatRegisterId);

                ioRecDocument.SetField("rejestrVAT", vatRegister?.Code ?? string.Empty);
                return ioRecDocument;
            }
        }

        /// <summary>
        /// Uses the general VatRegister set for the due register. setForceOO depends only on the id
        /// being positive, so an id with no matching row still sets it to 1 while the code stays
        /// empty.
        /// </summary>
        private IHmfDocumentGenerator AddReverseChargeInformations(IHmfDocumentGenerator ioRecDocument, int dueVatRegisterId)
        {
            using (var dbContext = tradeDbContextFactory.Create())
            {
                var vatRegister = dbContext.Set<VatRegister>().SingleOrDefault(x => x.Id == dueVatRegisterId);

                ioRecDocument.SetField("rejestrVATnalezny", vatRegister?.Code ?? string.Empty);
                ioRecDocument.SetField("setForceOO", dueVatRegisterId > 0 ? 1 : 0);
                return ioRecDocument;
            }
        }

        private IHmfDocumentGenerator AddBankAccountInformation(IHmfDocumentGenerator ioRecDocument, int? contractorId, int bankAccountId)
        {
            // Without a contractor the bank account field is not written at all.
            if(!contractorId.HasValue) { return ioRecDocument; }     
            // Bank account id 0 clears the field with EmptyValue and skips the repository call.
            if (bankAccountId == 0) { ioRecDocument.SetField("RachunekBankowy", EmptyValue);  return ioRecDocument; }
            
            var bankAccounts = contractorBankAccountRepository.GetBankAccounts(contractorId.Value);
            var bankAccount = bankAccounts?.FirstOrDefault(x => x.Id == bankAccountId);

            // An account id not found among the contractor's accounts, or a null account list,
            // also writes EmptyValue.
            ioRecDocument.SetField("RachunekBankowy", bankAccount?.AccountNo ?? EmptyValue);
            return ioRecDocument;
        }

        /// <summary>
        /// Writes the "Wartosc VAT" section only when the VAT calculation method is 0; for any
        /// other method it returns the generator unchanged.
        /// </summary>
        private IHmfDocumentGenerator PrepareValueVatSection(IHmfDocumentGenerator ioRecDocument, PurchaseDocument purchaseDocument)
        {
            if (purchaseDocument.CalculateVatMethod.Value != 0)
            {
                return ioRecDocument;
            }

            // Only the code and PLN VAT value are read for each rate, as these are the only fields
            // written.
            var vatRates = purchaseDocument.VatRates.GetItems<VatRateLight>(new[] { nameof(VatRateLight.Code), nameof(VatRateLight.ValueVatPLN) });

            // With no VAT rates no section is begun, so no empty section is written.
            if (vatRates != null && vatRates.Any())
            {
                ioRecDocument.BeginSection("Wartosc VAT");
                // All rates go into the one section, with kod and wartosc set again for each rate
                // in order.
                foreach (var vatRate in vatRates)
                {
                    ioRecDocument.SetField("kod", vatRate.Code);
                    ioRecDocument.SetField("wartosc", vatRate.ValueVatPLN);
                }

                ioRecDocument.EndSection();
            }
            return ioRecDocument;
        }
    }
}
