/*
 * Holds three operation keys for sale base documents, each equal to its own name through nameof.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    public class SaleBaseDocumentOperations
    {
        public const string UpdatePositions = nameof(UpdatePositions);
        public const string ShowProfitability = nameof(ShowProfitability);
        public const string ChangeDiscount = nameof(ChangeDiscount);
    }
}
