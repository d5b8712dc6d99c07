/*
 * Decides whether a purchase document's date should follow its issue date.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Extensions
{
    public static class PurchaseDocumentExtensions
    {
        public static bool ShouldDateBeBasedOnIssueDate(this PurchaseDocument doc)
        {
            // True when the buyer issued the document or its base type is 99 or 100. The checks
            // short-circuit left to right, so BaseType is read only when IsIssuedByBuyer is false.
            if (doc.IsIssuedByBuyer.Value || doc.BaseType.Value == 99 || doc.BaseType.Value == 100)
                return true;
            else
                return false;
        }
    }
}
