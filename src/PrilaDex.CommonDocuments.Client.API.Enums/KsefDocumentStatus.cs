// Part of the common documents client contracts that no part of the first commit holds; written from its
// caller (001 SaleDocumentDataOperationsService marks an issued sale document as waiting to be sent to KSeF).
namespace PrilaDex.CommonDocuments.Client.API.Enums
{
    /// <summary>KSeF state stored in a document's StatusKsef (the numbers of Symfonia's KSeFInvoiceState).</summary>
    public enum KsefDocumentStatus
    {
        /// <summary>
        /// Waiting to be sent. The stored number is not shown by the code; 6 chosen, the first one after
        /// KSeFInvoiceState's members (None 0 ... OccuredErrorKSeF 5).
        /// </summary>
        Oczekuje = 6
    }
}
