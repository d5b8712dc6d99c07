/*
 * Provides the shared validation for sale documents. Validate runs the trade base checks first and
 * then a fixed sequence of sale-specific checks. These checks record errors and warnings on
 * individual document fields instead of throwing. In this class only a missing payment deadline
 * produces an error; everything else is a warning. Subclasses can override
 * PaymentDeadlineIsRequired and CheckMPP. CheckCashLimit is a protected helper for subclasses and
 * is not part of Validate here.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Data;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Consts;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using IProductRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.BusinessLayer.Extensions;
using PrilaDex.Handel.BusinessLayer.Helpers;
using Symfonia.Common.Clasifications;
using System;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Validators
{
    public abstract class SaleBaseValidatorService : TradeBaseValidatorService
    {
        /// <summary>
        /// These three services are added on top of the base validator's dependencies. The work
        /// parameters repository used below is inherited from the base class.
        /// </summary>
        protected readonly ISaleBaseDocumentBusinessService _saleBaseDocumentBusinessService;
        protected readonly ITradeDictionaryElementsService _tradeDictionaryElementsService;
        protected readonly ISplitPaymentService _splitPaymentService;

        protected SaleBaseValidatorService(IDocumentTypeRepository documentTypeRepository,
            IDocumentAllocator documentAllocator,
            ILpService lpService,
            IQuantityCalculationService quantityCalculationService,
            IProductRepository productRepository,
            ICashRegistryRepository cashRegistryRepository,
            ISaleBaseDocumentBusinessService saleBaseDocumentBusinessService,
            IWorkParametersRepository workParametersRepository,
            IVatRatesRepository vatRatesRepository,
            IHMeArchiveDictionaryMapper mapper,
            ITradeDictionaryElementsService tradeDictionaryElementsService,
            ISplitPaymentService splitPaymentService)
            : base(documentTypeRepository,
                  documentAllocator,
                  lpService,
                  quantityCalculationService,
                  productRepository,
                  cashRegistryRepository,
                  workParametersRepository,
                  vatRatesRepository,
                  mapper)
        {
            _saleBaseDocumentBusinessService = saleBaseDocumentBusinessService;
            _tradeDictionaryElementsService = tradeDictionaryElementsService;
            _splitPaymentService = splitPaymentService;
        }

        public void Validate(SaleBaseDocument doc)
        {
            // The common trade checks run first. The sale checks below then add their own findings
            // to the same document fields.
            base.Validate(doc);

            // The label is passed into the NIP check, so its messages name the receiver's NIP
            // field.
            doc.ReceiverData.ValidateNip("NIP odbiorcy");
            _saleBaseDocumentBusinessService.Validate(doc);
            CheckMPP(doc);
            PaymentDeadlineIsRequired(doc);
            ValidateOperationDate(doc);
            ValidateIssueDate(doc);
            ValidatePaymentDeadlineForIncydentalContractor(doc);
            ValidatePostalCode(doc);
            CheckReceiver(doc);
        }

        /// <summary>
        /// Warns only when both dates are set and the sale date is strictly later than the issue
        /// date. For example, a sale on the 10th with issue on the 5th warns, while equal dates do
        /// not.
        /// </summary>
        private void ValidateOperationDate(SaleBaseDocument doc)
        {
            DateTime? operationDate = doc.OperationDate.Value;
            DateTime? issueDate = doc.IssueDate.Value;

            if (operationDate != null && issueDate != null && operationDate > issueDate)
            {
                doc.OperationDate.AddWarning("Data sprzedaży dokumentu jest późniejsza od daty wystawienia dokumentu.");
            }
        }

        private void ValidateIssueDate(SaleBaseDocument doc)
        {
            DateTime? issueDate = doc.IssueDate.Value;
            DateTime? paymentDeadline = doc.PaymentDeadline.Value;
            // A null deadline or DateTime.MinValue is treated as no deadline, so nothing is
            // compared.
            if (paymentDeadline != null && paymentDeadline != DateTime.MinValue)
            {
                issueDate = doc.IssueDate.Value;
                paymentDeadline = doc.PaymentDeadline.Value;
                // Warns when the issue date is strictly after the payment deadline.
                if (issueDate != null && paymentDeadline != null && issueDate > paymentDeadline)
                {
                    doc.IssueDate.AddWarning("Data wystawienia dokumentu jest późniejsza od terminu płatności.");
                }
            }
        }


        private void ValidatePaymentDeadlineForIncydentalContractor(SaleBaseDocument doc)
        {
            // A contractor id that is null or 0 marks an incidental contractor. The check applies
            // only when the document has a payment deadline at all.
            if ((doc.ContractorId.Value == null || doc.ContractorId.Value == 0) && doc.PaymentDeadlineApplies())
            {
                // A work parameter decides which date serves as the reference: the issue date or
                // the operation date.
                var issueDate = _workParametersRepository.IsPaymentDeadlineBasedOnIssueDateForSale() ? doc.IssueDate.Value : doc.OperationDate.Value;
                // The nullable DateTime values are compared in full, so any difference warns,
                // including one side being null.
                if (issueDate != doc.PaymentDeadline.Value)
                {
                    doc.PaymentDeadline.AddWarning("Termin płatności jest różny od daty dokumentu dla kontrahenta incydentalnego.");
                }
            }
        }

        private void CheckReceiver(SaleBaseDocument doc)
        {
            // A warning is raised only when there is neither a receiver id nor a receiver name.
            // Either one alone is enough.
            if ((doc.ReceiverId?.Value ?? 0) == 0)
            {
                if (string.IsNullOrEmpty(doc.ReceiverData.Name?.Value))
                {
                    doc.ReceiverId.AddWarning("Identyfikator odbiorcy: Pole jest zalecane.");
                }
            }
        }

        private void ValidatePostalCode(SaleBaseDocument doc)
        {
            doc.ContractorData.Address.PostalCodeValidate("Niepoprawny format kodu pocztowego kontrahenta.", true);
            doc.ReceiverData.Address.PostalCodeValidate("Niepoprawny format kodu pocztowego odbiorcy.", true);
        }

        /// <summary>
        /// This class checks only that the deadline is present, and this is its only error.
        /// Subclasses can relax or extend the rule.
        /// </summary>
        protected virtual void PaymentDeadlineIsRequired(SaleBaseDocument doc) 
        {
            if (doc.PaymentDeadline.Value == null)
                doc.PaymentDeadline.AddError("Termin płatności jest wymagany.");
        }

        /// <summary>
        /// Finds the chosen payment form in the "PaymentForms" dictionary by its Client value. The
        /// cash limit is checked only when that form uses a cash registry type.
        /// </summary>
        protected void CheckCashLimit(SaleBaseDocument doc)
        {
            var paymentFormClientId = doc.PaymentFormClientId?.Value;

            if (paymentFormClientId.HasValue)
            {
                if (_tradeDictionaryElementsService.GetElements("PaymentForms")
                               .FindElemByPropertyValue("Client", paymentFormClientId.Value) is TradeDictionaryElement CurrentPaymentForm)
                {
                    if (CurrentPaymentForm.RegistryType == CashRegistryTypeEnum.Cash)
                    {
                        decimal cashLimit = _workParametersRepository.CashLimitValue();
                        // The PLN gross value must strictly exceed the limit. With a limit of
                        // 15000, a gross of 15000 passes, while 15000.01 warns.
                        if (doc.ValueGrossPLN.Value > cashLimit)
                        {
                            doc.PaymentFormClientId.AddWarning($"Przekroczono limit gotówkowy, wybrano niewłaściwy typ rejestru pieniężnego.");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The service decides whether split payment is required, and a warning is raised in either
        /// direction when the document's flag disagrees. When the flag and the decision match,
        /// nothing is added.
        /// </summary>
        protected virtual void CheckMPP(SaleBaseDocument doc)
        {
            var shouldBeSplitPayment = _splitPaymentService.ShouldBeSplitPayment(doc);
            if (!doc.SplitPayment.Value && shouldBeSplitPayment)
            {
                doc.SplitPayment.AddWarning("Na dokumencie znajdują się towary oznaczone jako MPP oraz przekroczono limit gotówkowy.\n" +
                    "Znacznik dla dokumentu 'MPP' powinien być zaznaczony.");
            }
            if (doc.SplitPayment.Value && !shouldBeSplitPayment)
            {
                doc.SplitPayment.AddWarning("Na dokumencie brak towarów oznaczonych jako MPP lub nie przekroczono limitu gotówkowego.\n" +
                    "Znacznik dla dokumentu 'MPP' powinien być odznaczony.");
            }
        }
    }
}
