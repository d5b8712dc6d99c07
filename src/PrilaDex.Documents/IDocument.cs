using System;
using System.Collections.Generic;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>
    /// Dokument systemu dokumentów: identyfikator, typ, numer, data wystawienia, załączniki i podmioty.
    /// </summary>
    public interface IDocument
    {
        IIdentifier Id { get; set; }
        IIdentifier TypeId { get; }
        IDocumentsType DocumentsType { get; }
        string Number { get; set; }
        DateTime? IssueDate { get; set; }
        string Description { get; set; }
        Guid? PoohDocumentUUID { get; set; }
        List<IAttachment> Attachments { get; }
        List<IDocumentSubject> Subjects { get; }
        /// <summary>The document's values of the dimensions of its type's classifications (its extended features).</summary>
        IList<IDocumentFeature> Features { get; }
        void AddAttachment(IAttachment attachment);
        void RemoveAttachment(IAttachment attachment);
        void AddSubject(IDocumentSubject subject);
    }

    /// <summary>
    /// Dokument zakupu (faktura obca): papierowy lub elektroniczny, z weryfikacją podpisu.
    /// </summary>
    public interface IPurchaseDocument : IForeignDocument, IReceiveableDocument, ICommercialDocument
    {
        bool IsElectronic { get; set; }
        bool IsVerified { get; set; }
        IAttachment OriginalDocument { get; set; }
        IAttachment InvoiceData { get; set; }
        /// <summary>Status wewnętrzny (element słownika statusów).</summary>
        IIdentifier InternalStateId { get; set; }
        /// <summary>The user who received the document.</summary>
        IIdentifier ReceivedById { get; set; }
        /// <summary>Whether the document was rejected.</summary>
        bool IsRejected { get; set; }
    }

    /// <summary>
    /// Dokument obcy (otrzymany od kontrahenta): jego wystawca.
    /// </summary>
    public interface IForeignDocument : IDocument
    {
        IDocumentSubject Issuer { get; set; }
    }

    /// <summary>
    /// Dokument podpisywany podpisem elektronicznym: treści do podpisu (PDF, XML), treść podpisana i podpisujący.
    /// </summary>
    public interface ISignableDocument : IDocument
    {
        bool IsSigned { get; set; }
        IIdentifier SignedById { get; set; }
        IAttachment SignablePdfContent { get; set; }
        IAttachment SignableXmlContent { get; set; }
        IAttachment SignedContent { get; set; }
    }

    /// <summary>
    /// Dokument wysyłany do odbiorcy: czy został już wysłany.
    /// </summary>
    public interface ISendableDocument : IDocument
    {
        bool IsSent { get; set; }
        DateTime? SentDate { get; set; }
        /// <summary>The contractor the document is sent to (among its subjects).</summary>
        IDocumentSubject Recipient { get; }
        IIdentifier SentById { get; set; }
        /// <summary>Whether the document waits, ordered for sending.</summary>
        bool IsSendingCommissioned { get; set; }
        /// <summary>Attachments that always go with the document to the contractor.</summary>
        List<IAttachment> FixedSendingAttachments { get; }
    }

    /// <summary>
    /// Dokument wysyłany z potwierdzeniem doręczenia: czy odbiorca go otworzył.
    /// </summary>
    public interface ISendableDocumentWithDeliverConfirmation : ISendableDocument
    {
        bool IsDelivered { get; set; }
    }

    /// <summary>
    /// Dokument przyjmowany przez odbiorcę.
    /// </summary>
    public interface IAcceptable : IDocument
    {
        bool IsAccepted { get; set; }
        bool CanCancelAcceptation { get; }
    }

    /// <summary>
    /// Dokument odrzucany przez odbiorcę.
    /// </summary>
    public interface IRejectable : IDocument
    {
        bool IsRejected { get; set; }
        bool CanCancelRejection { get; }
    }

    /// <summary>
    /// Dokument potwierdzany lub odrzucany poza programem (przez odbiorcę w serwisie): stan, data i powód odrzucenia.
    /// </summary>
    public interface IExternalConfirmable : IDocument
    {
        bool IsConfirmed { get; set; }
        bool IsRejected { get; set; }
        DateTime? ConfirmationDate { get; set; }
        string RejectReason { get; set; }
    }

    /// <summary>
    /// Dokument sprzedaży (faktura własna): elektroniczny, podpisany, wysłany, anulowany.
    /// </summary>
    public interface ISaleDocument : ISignableDocument, ISendableDocumentWithEffort
    {
        bool IsElectronic { get; set; }
        bool IsCanceled { get; }
        IAttachment InvoiceData { get; set; }
        /// <summary>Status wewnętrzny (element słownika statusów).</summary>
        IIdentifier InternalStateId { get; set; }
        /// <summary>The invoice as shown (its visualisation, PDF or other).</summary>
        IAttachment Invoice { get; set; }
        /// <summary>Status zewnętrzny (papierowy, elektroniczny ...).</summary>
        IIdentifier ExternalStateId { get; set; }
        /// <summary>Status anulowania (element słownika statusów: anulowany).</summary>
        IIdentifier CancelingStateId { get; set; }
    }

    /// <summary>
    /// Dokument nierozpoznany: importowany plik, którego typu nie ustalono.
    /// </summary>
    public interface IUnknownDocument : IDocument
    {
        IAttachment UnknownFile { get; set; }
    }

    /// <summary>
    /// Dostawca dokumentów danego typu: tworzy dokument wyspecjalizowany z ogólnego, aktualizuje go z XML.
    /// </summary>
    public interface IDocumentProvider
    {
        IDocument CreateDocument(IDocument document);
        IResult PreprocessDocument(IDocument document);
        IResult UpdateDocument(IDocument document, System.Xml.XmlReader reader);
        /// <summary>The documents of the type that meet the conditions (over the joined tables).</summary>
        IResult GetDocuments(out IList<IDocument> documents, List<Symfonia.Common.DAL.ICondition> conditions, List<Symfonia.Common.DAL.IJoinCriteria> joins);
        /// <summary>The documents that meet the conditions, read only in the columns given by feature identifier.</summary>
        IResult GetDocuments(out IList<DocumentResultData> documents, Dictionary<System.Guid, DocumentResultColumn> columns, List<Symfonia.Common.DAL.ICondition> conditions, List<Symfonia.Common.DAL.IJoinCriteria> joins);
        IResult GetDocumentCount(out int count, List<Symfonia.Common.DAL.ICondition> conditions, List<Symfonia.Common.DAL.IJoinCriteria> joins);
        /// <summary>The document of the type read from its XML data.</summary>
        IDocument CreateDocument(System.Xml.XmlReader reader);
        /// <summary>Whether the XML data is a correct document of the type.</summary>
        bool CheckDocumentCorrectness(System.Xml.XmlReader reader);
        /// <summary>Brings the type's own data of the document (kept beside the document) up to date.</summary>
        IResult UpdateDocumentData(IDocument document);
    }

    /// <summary>
    /// Dokument przyjmowany w programie: kto go przyjął i kiedy.
    /// </summary>
    public interface IReceiveableDocument : IDocument
    {
        IIdentifier ReceivedById { get; set; }
        DateTime? ReceivedDate { get; set; }
    }

    /// <summary>
    /// Zamówienie obce (otrzymane od kontrahenta): jego wystawca, przyjęcie i dane XML zamówienia.
    /// </summary>
    public interface IForeignOrder : IForeignDocument, IReceiveableDocument
    {
        IAttachment OrderData { get; set; }
    }
}
