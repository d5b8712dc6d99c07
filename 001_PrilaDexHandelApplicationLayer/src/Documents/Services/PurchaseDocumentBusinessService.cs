/*
 * Specializes the purchase payment-deadline rule for purchase documents. When the document says
 * its date should be based on the issue date, the deadline counts from the issue date; otherwise
 * the inherited received-date or foreign-document-date rule applies.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using System;
using PrilaDex.Handel.Interfaces.Extensions;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class PurchaseDocumentBusinessService : PurchaseBaseDocumentBusinessService, IPurchaseDocumentBusinessService
    {
        /// <summary>
        /// The constructor only forwards its dependencies to the base class.
        /// </summary>
        public PurchaseDocumentBusinessService(ITradeDictionaryElementsService tradeDictionaryElementsService,
            IWorkParametersRepository workParametersRepository, IDocumentTypeRepository documentTypeRepository, IProductRepository productRepository, IPopupUIService popupUIService) : base(tradeDictionaryElementsService, workParametersRepository, documentTypeRepository, productRepository, popupUIService)
        {
        }

        protected override DateTime? GetPaymentBaseDateForPaymentDeadline(TradeBaseDocument doc)
        {
            // Any document that is not a PurchaseDocument falls through to the base rule.
            if (doc is PurchaseDocument purchaseDocument && purchaseDocument.ShouldDateBeBasedOnIssueDate())
                return ((PurchaseDocument)doc).IssueDate.Value;
            else
                return base.GetPaymentBaseDateForPaymentDeadline(doc);
        }
    }
}
