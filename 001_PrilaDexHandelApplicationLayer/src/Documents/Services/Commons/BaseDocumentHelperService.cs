/*
 * Works out document ids: GetOriginalDocumentId prefers a non-zero CorrectedDocumentId over the
 * document's own Id, and GetCorrectedDocumentId picks between the two by IsCorrection.
 */
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
	public class BaseDocumentHelperService : IBaseDocumentHelperService
	{
		public int GetOriginalDocumentId(BaseDocument doc)
		{
			// A null and a zero CorrectedDocumentId both count as absent, so 0 with Id 7 yields 7.
			var originalDocumentId = doc.CorrectedDocumentId.Value ?? 0;
			return originalDocumentId != 0 ? originalDocumentId : doc.Id.Value;
		}

		public int? GetCorrectedDocumentId(BaseDocument doc)
		{
			return doc.IsCorrection.Value ? doc.CorrectedDocumentId.Value : doc.Id.Value;
		}
	}
}
