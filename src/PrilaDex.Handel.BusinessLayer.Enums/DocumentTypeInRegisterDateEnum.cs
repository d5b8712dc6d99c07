// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// A document type's setting (column datarej) of the date its documents enter the VAT register.
    /// The sale names and the purchase names share the same stored values.
    /// </summary>
    public enum DocumentTypeInRegisterDateEnum
    {
        IssueDate = 0,
        TransactionDate = IssueDate,
        OperationDate = 1,
        ByOperationDate = OperationDate,
        DocumentDate = 2,
        BaseDocument = 3,
        ReceivedDate = 4
    }
}
