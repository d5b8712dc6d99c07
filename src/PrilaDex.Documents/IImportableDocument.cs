using System;

namespace PrilaDex.Documents
{
    /// <summary>
    /// Document imported from a file: the id it had where it came from (kept as its foreign id), the original file
    /// and its visualisation.
    /// </summary>
    public interface IImportableDocument : IDocument
    {
        Guid OriginalDocumentId { get; set; }
        IAttachment OriginalDocument { get; set; }
        IAttachment Visualisation { get; set; }
        /// <summary>Whether the document came from outside the program (a file or the portal).</summary>
        bool IsFromOutside { get; set; }
    }

    /// <summary>Document with an external (paper or electronic) status.</summary>
    public interface IExternalStatable : IDocument
    {
        Symfonia.Common.Defs.IIdentifier ExternalStateId { get; set; }
    }

    /// <summary>Provider that tells whether it can create its document from the XML data.</summary>
    public interface ITryDocumentProvider : IDocumentProvider
    {
        bool TryCreateDocument(System.Xml.XmlReader reader);
    }

    /// <summary>
    /// Provider that has a reversed counterpart (the same document read from the other side, e.g. a sale read as a
    /// purchase): whether the data needs it, the reversed provider, and whether this one is the reversed one.
    /// </summary>
    public interface IReversibleProvider : IDocumentProvider
    {
        bool IsReversed { get; }
        bool CheckIfNeedReverse(System.Xml.XmlDocument document);
        IDocumentProvider Reverse();
    }
}
