/*
 * Copies the selected documents into the buffer after the user confirms with a Yes/No prompt. A
 * progress indicator runs across the ids while each document is copied through the document
 * generation service. Failures are collected and shown together in one error popup after the
 * progress summary. CopyOffers is the public entry point and fixes the document type to
 * OfferDocument.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Business.Interfaces.Common;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class CopyDocDataServiceWithGui : ICopyDocDataServiceWithGui
    {
        private readonly IDocumentGenerationService _documentGenerationService;
        private readonly IOperationProgressService _operationProgressService;
        private readonly IPopupUIService _popupUIService;

        public CopyDocDataServiceWithGui(IDocumentGenerationService documentGenerationService, IOperationProgressService operationProgressService, IPopupUIService popupUIService)
        {
            _documentGenerationService = documentGenerationService;
            _operationProgressService = operationProgressService;
            _popupUIService = popupUIService;
        }

        public void CopyOffers(IList<int> offerIds)
        {
            CopyDocData<OfferDocument>(offerIds);
        }

        private void CopyDocData<T>(IList<int> docIds) where T : BaseDocument
        {
            var result = _popupUIService.ShowMessage("Program utworzy w buforze dokładne kopie wybranych dokumentów, nadając im nowe numery, zgodnie z parametrami pracy i ustawieniami.",
                PossibleResults.YesNo, Common.Interfaces.MessageType.Question);
            // Any answer other than Yes returns before progress is shown, so nothing is copied.
            if (result != MessageResult.Yes) return;

            // The range runs from 0 to the number of ids. SetProgress is called once per id
            // whether or not the copy succeeded.
            _operationProgressService.Minimum = 0;
            _operationProgressService.Maximum = docIds.Count;
            _operationProgressService.Text = "Trwa kopiowanie dokumentów do bufora ...";
            _operationProgressService.IsOperationInProgress = true;

            var opResult = new List<OperationResult>();
            int copied = 0;
            foreach (var id in docIds)
            {
                // The null transform name makes CopyDocument fall back to the default
                // transformation for the document's type pair.
                var results = _documentGenerationService.CopyDocument<T>(id, null);
                if (results.Item1.IsError)
                {
                    opResult.Add(results.Item1);
                }
                else
                {
                    copied++;
                }

                _operationProgressService.SetProgress();
            }

            // The summary counts only successes. For example, 5 ids with 2 failures report
            // "Skopiowano 3".
            _operationProgressService.CloseOnIdle($"Skopiowano {copied} dokumentów.");

            if (opResult.Count > 0)
            {
                // Only the first message of each failed result is listed, one per line.
                var errors = opResult.Select(r => r.Messages.FirstOrDefault().Message).ToList();
                _popupUIService.ShowMessage("Przy kopiowaniu wystąpiły błędy:\n" + string.Join("\n", errors),
                    PossibleResults.OK, Common.Interfaces.MessageType.Error);
            }
        }
    }
}
