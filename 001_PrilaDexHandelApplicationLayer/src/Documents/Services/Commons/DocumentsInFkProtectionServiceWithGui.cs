/*
 * Decides whether editing or cancelling a document must be blocked because of its FK state,
 * returning true to block. If the document is flagged as exported and work parameter 1113 equals
 * 1.0, the operation is refused with an error. Otherwise an exported document prompts the user,
 * and No or Cancel blocks. Next, a document with a non-empty Guid is checked through
 * IFkStatusService. It is blocked with an error if it is booked in FK, or failing that if it sits
 * in the FK buffer.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class DocumentsInFkProtectionServiceWithGui : IDocumentsInFkProtectionServiceWithGui
    {
        private readonly IWorkParametersRepository workParametersRepository;
        private readonly IShowMessage showMessage;
        private readonly IFkStatusService fkStatusService;

        public DocumentsInFkProtectionServiceWithGui(IWorkParametersRepository workParametersRepository, IShowMessage showMessage, IFkStatusService fkStatusService)
        {
            this.workParametersRepository = workParametersRepository;
            this.showMessage = showMessage;
            this.fkStatusService = fkStatusService;
        }

        /// <summary>
        /// An operationName of "Edit" picks the editing wording, and any other value gets the
        /// cancel wording. The Guid-based messages below always use the editing wording.
        /// </summary>
        public bool ShouldProtectDecreedDocumentsInFK(BaseDocument doc, string operationName)
        {
            string text;
            if (doc.FkExported.Value)
            {
                if (workParametersRepository.GetParameterById(1113).NumericValue == 1.0)
                {
                    var operation = operationName == "Edit" ? "edytować" : "anulować";
                    text = "Nie można " + operation + " dokumentu '" + doc.Name.Value + " " + doc.DocumentNumber.Value + "'. Dokument został zaznaczony jako wyeksportowany do programu FK.";
                    showMessage.ShowError(text);
                    return true;
                }
                string text2 = "Dokument '" + doc.Name.Value + " " + doc.DocumentNumber.Value + "' jest zaznaczony jako wyeksportowany do programu FK. Kontynuować?";
                MessageResult messageResult = showMessage.ShowQuestion(text2);
                // Only No and Cancel block here. Yes or any other result falls through to the Guid
                // checks, so a confirmed exported document can still be blocked by them.
                if (messageResult == MessageResult.No || messageResult == MessageResult.Cancel)
                {
                    return true;
                }
            }
            // An empty Guid skips both FK status lookups and the method returns false.
            if (doc.Guid.Value != Guid.Empty)
            {
                text = "Nie można edytować dokumentu '" + doc.Name.Value + " " + doc.DocumentNumber.Value + "'.\nDokument jest zaksięgowany w FK.";

                if (fkStatusService.IsDocumentBookedInFk(doc.Guid.Value))
                {
                    showMessage.ShowError(text);
                    return true;
                }

                text = "Nie można edytować dokumentu '" + doc.Name.Value + " " + doc.DocumentNumber.Value + "'.\nDokument znajduje się w buforze FK. Należy najpierw usunąć zapis z bufora FK.";

                if (fkStatusService.IsDocumentInFkBuffer(doc.Guid.Value))
                {
                    showMessage.ShowError(text);
                    return true;
                }
            }
            return false;
        }
    }
}
