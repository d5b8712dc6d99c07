/*
 * Enumerates inventory document kinds: issue, income, their corrections, and MM.
 */
namespace PrilaDex.Manufacturing.Integration.Model.Enums
{
    public enum InventoryDocumentType
    {
        Issue,
        Income,
        IssueCorrection,
        IncomeCorrection,
        MM
    }
}
