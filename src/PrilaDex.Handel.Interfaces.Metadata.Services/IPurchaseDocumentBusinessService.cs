// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (001 PurchaseDocumentBusinessService and its data operations service).
namespace PrilaDex.Handel.Interfaces.Metadata.Services
{
    /// <summary>
    /// Rules of the purchase document (the payment deadline follows its issue date when it says
    /// so) on top of the shared purchase rules.
    /// </summary>
    public interface IPurchaseDocumentBusinessService : IPurchaseBaseDocumentBusinessService
    {
    }
}
