/*
 * Holds purchase-document rules built on the trade document service: the taxpayer-registry flag,
 * the base date for payment deadlines, the register date, and the check of a position's cost
 * against its inventory value. Settings come from work parameters and document types. The cost
 * check shows an error and corrects the cost in place.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Extensions;
using System;
using Enumerable = System.Linq.Enumerable;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class PurchaseBaseDocumentBusinessService : TradeBaseDocumentBusinessService, IPurchaseBaseDocumentBusinessService
    {
        private readonly IProductRepository productRepository;
        private readonly IPopupUIService popupUIService;

        public PurchaseBaseDocumentBusinessService(ITradeDictionaryElementsService tradeDictionaryElementsService, 
            IWorkParametersRepository workParametersRepository, IDocumentTypeRepository documentTypeRepository, IProductRepository productRepository, IPopupUIService popupUIService
            ) : base(workParametersRepository, tradeDictionaryElementsService, documentTypeRepository)
        {
            this.productRepository = productRepository;
            this.popupUIService = popupUIService;
        }

        /// <summary>
        /// Flags the document only when the gross PLN value is strictly above the cash limit. With
        /// a limit of 15000, a value of 15000 leaves it unflagged.
        /// </summary>
        public void UpdateTaxpayerRegistryCheckbox(PurchaseBaseDocument doc)
        {
            doc.TaxpayerRegistry.Value = doc.ValueGrossPLN.Value > _workParametersRepository.CashLimitValue();
        }

        /// <summary>
        /// A work parameter chooses between the received date and the foreign document's date;
        /// subclasses can override this choice.
        /// </summary>
        protected override DateTime? GetPaymentBaseDateForPaymentDeadline(TradeBaseDocument doc)
        {
            if (!IsPaymentDeadlineBasedOnReceivedDate())
                return ((PurchaseBaseDocument)doc).ForeignDocumentDate.Value;
            else
                return ((PurchaseBaseDocument)doc).ReceivedDate.Value;
        }

        public bool IsPaymentDeadlineBasedOnReceivedDate()
        {
            return _workParametersRepository.IsPaymentDeadlineBasedOnReceivedDateForPurchase();
        }

        /// <summary>
        /// Documents not using the STV register method take their latest payment date. STV
        /// documents take the date named by the document type setting, and get null if that setting
        /// is unset or unmatched.
        /// </summary>
        public DateTime? GetInRegisterDate(PurchaseDocument doc)
        {
            var documentType = _documentTypeRepository.GetByDocumentCode(doc.DocumentTypeShortcut.Value);

            if (doc.RegisterMethod.Value != RegisterMethodEnum.STV)
            {
                return this.CalculateDateForCashRegisterMethod(doc);
            }

            if (documentType.InRegisterDate.HasValue)
            {
                switch (documentType.InRegisterDate.Value)
                {
                    case DocumentTypeInRegisterDateEnum.OperationDate:
                        return doc.OperationDate.Value;
                    case DocumentTypeInRegisterDateEnum.TransactionDate:
                        return doc.IssueDate.Value;
                    case DocumentTypeInRegisterDateEnum.DocumentDate:
                        return doc.ForeignDocumentDate.Value;
                    // A base-document setting resolves to the operation date, the same as
                    // OperationDate.
                    case DocumentTypeInRegisterDateEnum.BaseDocument:
                        return doc.OperationDate.Value;
                    case DocumentTypeInRegisterDateEnum.ReceivedDate:
                        return doc.ReceivedDate.Value;
                }
            }

            return null;
        }

        private DateTime? CalculateDateForCashRegisterMethod(PurchaseDocument doc)
        {
            if (doc.Payments.Count > 0)
            {
                // Takes the latest payment date; with no payments the method returns null.
                return Enumerable.Max<PaymentLight, DateTime>(doc.Payments.GetItems<PaymentLight>(PaymentLight.Props), p => p.Date);
            }
            return default;
        }

        /// <summary>
        /// An invalid cost is reported with the position's ordinal number, inventory sum and
        /// product shortcut (empty if the product is not found). The cost is then raised to the
        /// inventory value sum, so a cost of 80 against an inventory of 100 becomes 100.
        /// </summary>
        public void ValidatePositionCost(PurchasePosition pos)
        {
            if (!this.IsCostValid(pos.CostPLN.Value, pos.InventoryValueSum.Value, pos.IsService.Value))
            {
                string shortcut = this.productRepository.GetProduct(pos.ProductId.Value)?.Shortcut ?? string.Empty;
                this.popupUIService.ShowError(PurchaseDocumentMessages.CostSmallerThanInvetoryValueSum(pos.UserOrdinalNumber.Value, pos.InventoryValueSum.Value, shortcut));
                pos.CostPLN.Value = pos.InventoryValueSum.Value;
            }
        }

        /// <summary>
        /// Services are always valid; other positions need a cost at least equal to the inventory
        /// value sum.
        /// </summary>
        public bool IsCostValid(decimal posCostPLN, decimal posInventoryValueSum, bool isService) => posCostPLN >= posInventoryValueSum | isService;
    }
}
