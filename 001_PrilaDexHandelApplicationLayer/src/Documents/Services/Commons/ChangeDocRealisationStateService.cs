/*
 * Changes the realisation state of saved sale, purchase, foreign order and inventory documents by
 * calling the navigator method for each type. It also decides when that action is available. Both
 * methods read the optional "IsEdited" operation parameter. That flag blocks the action for
 * inventory documents and makes ChangeDocState reload the document afterwards.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class ChangeDocRealisationStateService : IChangeDocRealisationStateService
    {
        private readonly IHmfNavigator hmfNavigator;
        private readonly IMetadataDTOFactory metadataDTOFactory;

        public ChangeDocRealisationStateService(IHmfNavigator hmfNavigator, IMetadataDTOFactory metadataDTOFactory)
        {
            this.hmfNavigator = hmfNavigator;
            this.metadataDTOFactory = metadataDTOFactory;
        }

        public bool CanExecute(BaseDocument doc, ExecuteOperationArgs args)
        {
            if (doc.Canceled.Value)
                return false;
            // Missing OperationParams count as not edited.
            bool isEdited = (bool?)args.OperationParams?["IsEdited"] ?? false;
            // Sale and purchase documents need to be issued and not a correction. Foreign orders
            // must be issued and not a version. Inventory documents also must not be under edit.
            if (doc is SaleDocument || doc is PurchaseDocument)
                return (doc.IsIssued.Value && !doc.IsCorrection.Value);
            if (doc is ForeignOrderDocument foreignDoc)
                return (foreignDoc.IsIssued.Value && !foreignDoc.IsForeignOrderVersion.Value);
            if (doc is InventoryDocument invDoc)
            {
                return (invDoc.IsIssued.Value && !invDoc.IsCorrection.Value && !isEdited);
            }
            // Any other document type never offers the action.
            return false;
        }

        public OperationResult ChangeDocState(BaseDocument doc, ExecuteOperationArgs args)
        {
            // Documents with an Id of 0 or less are left unchanged and only the current result is
            // returned.
            if (doc.Id.Value > 0)
            {
                switch (doc)
                {
                    case SaleDocument saleDoc:
                        hmfNavigator.ChangeSaleDocumentRealisationState(saleDoc.Id.Value);
                        break;
                    case ForeignOrderDocument orderDoc:
                        hmfNavigator.ChangeForeignOrderRealisationState(orderDoc.Id.Value);
                        break;
                    case InventoryDocument invDoc:
                        hmfNavigator.ChangeInventoryDocumentRealisationState(invDoc.Id.Value);
                        break;
                    case PurchaseDocument purchaseDoc:
                        hmfNavigator.ChangePurchaseDocumentRealizationState(purchaseDoc.Id.Value);
                        break;
                    // Types outside these four cases throw, so this switch must be kept in step
                    // with the types CanExecute accepts.
                    default:
                        throw new System.NotImplementedException("Zmiana stanu realizacji dla tego typu dokumentu nie jest obsługiwana");
                }

                // An edited document is re-read by its Id so the returned result reflects the
                // state that the navigator changed.
                if ((bool?)args.OperationParams?["IsEdited"] ?? false)
                    ((ComplexTypeWrapper)doc).Read(doc.Id.Value);
            }
            return metadataDTOFactory.GetResult(doc, args);
        }
    }
}
