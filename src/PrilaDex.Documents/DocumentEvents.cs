using System;
using System.ComponentModel;

namespace PrilaDex.Documents
{
    /// <summary>
    /// Zmiana dokumentu, którą kontrolka chce wykonać (sprawdzana przez obsługę CancelDocumentOperationEventArgs).
    /// </summary>
    public enum DocumentChangingAction
    {
        Edit,
        SaveDocument,
        DeleteDocument,
        InsertAfterDocument,
        AddAttachment,
        EditAttachment,
        DeleteAttachment,
        AddSubject,
        DeleteSubject,
        EditContractorSubject,
        UpdateContractorSubjectVisualization,
        AddNote,
        AddHistory,
        AddProperty,
        UpdateProperty
    }

    /// <summary>
    /// Zapowiedź zmiany dokumentu; obsługa może ją zablokować (Cancel) z komunikatem dla użytkownika.
    /// </summary>
    public class CancelDocumentOperationEventArgs : CancelEventArgs
    {
        public CancelDocumentOperationEventArgs(IDocument document, DocumentChangingAction action)
            : this(document, action, null)
        {
        }

        public CancelDocumentOperationEventArgs(IDocument document, DocumentChangingAction action, IAttachment attachment)
        {
            Document = document;
            Action = action;
            Attachment = attachment;
        }

        public IDocument Document { get; }

        public DocumentChangingAction Action { get; }

        /// <summary>
        /// Załącznik, którego dotyczy zmiana (przy akcjach na załącznikach).
        /// </summary>
        public IAttachment Attachment { get; }

        /// <summary>
        /// Komunikat podany przy zablokowaniu zmiany.
        /// </summary>
        public string CancelMessage { get; private set; }

        /// <summary>
        /// Blokuje zmianę i zapamiętuje powód do pokazania użytkownikowi.
        /// </summary>
        public void CancelEvent(string message)
        {
            Cancel = true;
            CancelMessage = message;
        }

        /// <summary>Why the operation was cancelled (shown to the user).</summary>
        public string CancelReason { get; set; }
    }

    /// <summary>
    /// Dokument w kontrolce został zmieniony; komunikat trafia do historii przy zapisie.
    /// </summary>
    public class DocumentChangedEventArgs : EventArgs
    {
        public DocumentChangedEventArgs(IDocument document)
            : this(document, null)
        {
        }

        public DocumentChangedEventArgs(IDocument document, string message)
        {
            Document = document;
            Message = message;
        }

        public IDocument Document { get; }

        public string Message { get; }
    }
}
