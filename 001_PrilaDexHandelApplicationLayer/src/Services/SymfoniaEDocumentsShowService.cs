/*
 * Opens a stored copy of a purchase document. The document's stored GUID is looked up by id, a URL
 * for that GUID is fetched from a cloud service, and the URL is handed to Process.Start.
 */
using System;
using System.Diagnostics;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.Interfaces.Repositories.Purchases;
using PrilaDex.Handel.Interfaces.Services.Documents;
using Symfonia.PL.Common.eArchive.API.Interfaces;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class SymfoniaEDocumentsShowService : ISymfoniaEDocumentsShowService
    {
        private readonly IPurchaseDocumentRepository _purchaseDocumentRepository;
        private readonly ISodCloudService _sodCloudService;
        private readonly IShowMessage _showMessage;

        public SymfoniaEDocumentsShowService(IPurchaseDocumentRepository purchaseDocumentRepository, ISodCloudService sodCloudService, IShowMessage showMessage)
        {
            _purchaseDocumentRepository = purchaseDocumentRepository;
            _sodCloudService = sodCloudService;
            _showMessage = showMessage;
        }
        
        /// <summary>
        /// An id of 0, or a document without a stored GUID, does nothing. The GUID lookup runs
        /// synchronously, but fetching the URL is queued on the current thread's dispatcher, so the
        /// method returns before the URL is known. Failures inside the queued work are shown as an
        /// error message instead of being thrown to the caller. An empty URL is ignored.
        /// </summary>
        public void ShowDocumentInSed(int documentId)
        {
            if (documentId == 0) return;

            var documentGuid = _purchaseDocumentRepository.GetDocumentSodGuidByDocumentId(documentId);

            if (documentGuid == null) return;

            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Func<System.Threading.Tasks.Task>(async () =>
            {
                try
                {
                    var documentUrl = await _sodCloudService.GetDocumentUrlByGuidAsync((Guid)documentGuid);
                    if (!string.IsNullOrEmpty(documentUrl))
                    {
                        System.Diagnostics.Process.Start(documentUrl);
                    }
                }
                catch (Exception ex)
                {
                    _showMessage.ShowError(ex.Message);
                }
            }));
        }
    }
}
