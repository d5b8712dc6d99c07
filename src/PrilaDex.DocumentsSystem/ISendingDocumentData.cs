using System.Collections.Generic;
using PrilaDex.Documents;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// Zlecenie wysyłki dokumentu: identyfikator dokumentu i załączniki dodatkowe (BaseSendDocumentData).
    /// </summary>
    public interface ISendingDocumentData
    {
        IIdentifier Id { get; }
        IEnumerable<IAttachment> AdditionalAttachments { get; }
    }

    /// <summary>
    /// Zlecenie wysyłki z wybranym nadawcą (sposobem wysyłki).
    /// </summary>
    public interface ISenderSendingDocumentData : ISendingDocumentData
    {
        ISender Sender { get; }
    }

    /// <summary>
    /// Zlecenie podpisania dokumentu: identyfikator dokumentu, podpis i zakres podpisu.
    /// </summary>
    public interface ISignable
    {
        IIdentifier Id { get; }
        ISign Sign { get; }
        SigningSelection Selection { get; }
    }

    /// <summary>
    /// Nadawca dokumentów (e-mail, plik, portal, urząd ...); bazą jest AbstractSender.
    /// </summary>
    public interface ISender
    {
        IResult Send(ISendingDocumentData documentData);
        event NotifyEventHandler<int> SendingProgressChanged;
        void SetDocumentTypeByDocument(IDocument document);
        bool CheckDocumentSendingCommissioned { get; }
        string OperationPermission { get; set; }
        bool AddDocumentNumberPrefix { get; set; }
        IIdentifier DocumentTypeId { get; }
    }
}
