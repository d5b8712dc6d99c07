/*
 * Opens a correction of a purchase document in two steps: the purchase document factory creates
 * the correction from the source document and returns its id, then the shared correction service
 * opens the view for that id with the caption "Dokument zakupu".
 */
using PrilaDex.Handel.ApplicationLayer.Documents.Helpers;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Common.Interfaces.CardIndex;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Serwis obsługi korekty dokumentu zakupu
    /// </summary>
    public class PurchaseDocumentCorrectionService : IPurchaseDocumentCorrectionService
    {
        private readonly IHmfPurchaseDocumentFactory _hmfPurchaseDocumentFactory;
        private readonly IBaseDocumentCorrectionService _baseDocumentCorrectionService;

        public PurchaseDocumentCorrectionService(IHmfPurchaseDocumentFactory hmfPurchaseDocumentFactory, IBaseDocumentCorrectionService baseDocumentCorrectionService)
        {
            _hmfPurchaseDocumentFactory = hmfPurchaseDocumentFactory;
            _baseDocumentCorrectionService = baseDocumentCorrectionService;
        }

        /// <summary>
        /// Otwiera okno korekty dla wskazanego dokumentu
        /// </summary>
        /// <param name="docId">Id dokumentu</param>
        public CardIndexViewOpenResult OpenCorrectionDoc(int docId)
        {
            // The correction has to exist before it can be opened, and the id opened below is the
            // new correction's, not docId.
            var corrId = _hmfPurchaseDocumentFactory.CreateCorrect(docId);
            return _baseDocumentCorrectionService.OpenCorrectionDoc(corrId, "Dokument zakupu");
        }
    }
}
