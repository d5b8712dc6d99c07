/*
 * Holds operation keys specific to inventory documents, each equal to its constant name through
 * nameof. It is declared as a non-static class holding only constants, so an instance carries
 * nothing.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    public class InventoryDocumentOperations
    {
        public const string ShowPositionDeliveryDetails = nameof(ShowPositionDeliveryDetails);
        public const string IssueInternalInvoice = nameof(IssueInternalInvoice);
        public const string TooMuchReleasedQuantity = nameof(TooMuchReleasedQuantity);
        public const string ShowIntrastatDetails = nameof(ShowIntrastatDetails);
        public const string AddRelatedTradePositions = nameof(AddRelatedTradePositions);
        public const string AddNewForeignCode = nameof(AddNewForeignCode);
        public const string ShowDeliveryFromExistingDeliveries = nameof(ShowDeliveryFromExistingDeliveries);
        public const string ShowDeliveryFromNewDeliveries = nameof(ShowDeliveryFromNewDeliveries);
    }
}
