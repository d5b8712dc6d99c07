/*
 * Issues a purchase document through the HMF purchase factory and rejects one already marked
 * issued; unlike the inventory and sale services, it runs no permission check first. The document
 * is then reloaded by id, and its reloaded IsIssued value is returned.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class IssuePurchaseDocumentService : IIssueDocumentService
    {
        private readonly IHmfPurchaseDocumentFactory hmfPurchaseDocumentFactory;

        public IssuePurchaseDocumentService(IHmfPurchaseDocumentFactory hmfPurchaseDocumentFactory)
        {
            this.hmfPurchaseDocumentFactory = hmfPurchaseDocumentFactory;
        }

        public (bool result, string message) IssueDocument<T>(T doc, bool displayDialog, int nOptimization) where T : BaseDocument
        {
            if (doc.IsIssued.Value)
            {
                return (false, BaseDocumentMessages.TheDocHasBeenIssued);
            }

            var issueResult = hmfPurchaseDocumentFactory.IssueDocument(doc.Id.Value, "", nOptimization, displayDialog) != 0;

            var readResult = doc.Read(doc.Id.Value, null);
            if (!readResult.IsError)
            {
                return (doc.IsIssued.Value, string.Empty);
            }

            // The reload failed, so this reports the factory outcome (nonzero means success)
            // together with the read's messages, or null when Messages is null.
            return (issueResult, readResult.Messages?.ToString());
        }
    }
}
