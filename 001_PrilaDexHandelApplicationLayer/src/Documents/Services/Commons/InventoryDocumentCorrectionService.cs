/*
 * Opens a correction of an inventory document in two steps. The HMF inventory factory creates the
 * correction from the document id, and the shared correction service then opens the resulting id
 * under the fixed title "Dokument magazynowy".
 */
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
	public class InventoryDocumentCorrectionService : IInventoryDocumentCorrectionService
	{
		private readonly IHmfInventoryDocumentFactory hmfInventoryDocumentFactory;
		private readonly IBaseDocumentCorrectionService baseDocumentCorrectionService;

		public InventoryDocumentCorrectionService(
			IHmfInventoryDocumentFactory hmfInventoryDocumentFactory,
			IBaseDocumentCorrectionService baseDocumentCorrectionService
		)
		{
			this.hmfInventoryDocumentFactory = hmfInventoryDocumentFactory;
			this.baseDocumentCorrectionService = baseDocumentCorrectionService;
		}

		public CardIndexViewOpenResult OpenCorrectionDoc(InventoryDocument doc)
		{
			// The id returned by CreateCorrect, not doc.Id, is the one that gets opened.
			var documentId = hmfInventoryDocumentFactory.CreateCorrect(doc.Id.Value);
			return baseDocumentCorrectionService.OpenCorrectionDoc(documentId, "Dokument magazynowy");
		}
	}
}
