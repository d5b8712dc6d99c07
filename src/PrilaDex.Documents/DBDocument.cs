using System;
using System.Collections.Generic;
using PrilaDex.Documents.Services;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>
    /// A document as the documents repository keeps it: its row of the Documents table with its type, subjects
    /// and attachments. The document's provider makes the specialised document of it.
    /// </summary>
    public class DBDocument : IDocument
    {
        private IDocumentsType _documentsType;

        public DBDocument()
        {
            Id = new CIdentifier();
            TypeId = new CIdentifier();
        }

        public DBDocument(IIdentifier id, IIdentifier typeId) : this()
        {
            Id = id;
            TypeId = typeId;
        }

        public IIdentifier Id { get; set; }
        public IIdentifier TypeId { get; }

        /// <summary>
        /// The type saved under the document's type identifier; null when none is known.
        /// </summary>
        public IDocumentsType DocumentsType
        {
            get
            {
                if (_documentsType == null && TypeId != null && !TypeId.IsEmpty)
                    FDocumentsTypes.GetDocumentsType(TypeId, out _documentsType);
                return _documentsType;
            }
        }

        public string Number { get; set; }
        public DateTime? IssueDate { get; set; }
        public string Description { get; set; }
        public Guid? PoohDocumentUUID { get; set; }
        public List<IAttachment> Attachments { get; } = new List<IAttachment>();
        public List<IDocumentSubject> Subjects { get; } = new List<IDocumentSubject>();

        private List<IDocumentFeature> features;

        /// <summary>
        /// The document's values of the dimensions of the classifications of its type and of the types above it
        /// (null where it has none), read once from the classifications' tables.
        /// </summary>
        public IList<IDocumentFeature> Features => features ?? (features = DocumentFeature.Read(this));

        /// <summary>
        /// The values a specialised document keeps beyond the common columns, by name, as invariant text.
        /// </summary>
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        /// <summary>Puts the values a specialised document hands out as objects back into Properties (before it is stored).</summary>
        internal virtual void StoreValues()
        {
        }

        public void AddAttachment(IAttachment attachment)
        {
            if (attachment != null && !Attachments.Contains(attachment))
                Attachments.Add(attachment);
        }

        public void RemoveAttachment(IAttachment attachment)
        {
            Attachments.Remove(attachment);
        }

        public void AddSubject(IDocumentSubject subject)
        {
            if (subject != null && !Subjects.Contains(subject))
                Subjects.Add(subject);
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Number) ? Id.ToString() : Number;
        }
    }

    /// <summary>
    /// A subject of a document read from the repository: its identifier, kind and role.
    /// </summary>
    public class DocumentSubject : IDocumentSubject
    {
        public DocumentSubject(IIdentifier id, SubjectKind kind, DocumentSubjectRole role)
        {
            Id = id;
            Kind = kind;
            Role = role;
        }

        public IIdentifier Id { get; }
        public SubjectKind Kind { get; }
        public DocumentSubjectRole Role { get; set; }

        /// <summary>The repository keeps no name of such a subject.</summary>
        public string Name => null;
    }
}
