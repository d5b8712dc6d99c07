using PrilaDex.Documents;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// Unknown document: an imported file whose document type could not be told, kept as it came as the
    /// document's importable file.
    /// </summary>
    public class UnknownDocument : Document, IUnknownDocument
    {
        public UnknownDocument() : base(new CIdentifier(DocumentsHierarchy.Types.Others.UnknownDocuments.Guid)) { }

        public UnknownDocument(IDocument document) : base(document) { }

        public IAttachment UnknownFile { get => GetAttachment(AttachmentType.ImportableFile); set => SetAttachment(AttachmentType.ImportableFile, value); }

        /// <summary>Name of the imported file.</summary>
        public string File => UnknownFile?.Name;
    }
}
