using System;
using System.Collections.Generic;
using PrilaDex.Documents.Services;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>
    /// The base of the specialised documents (JPK reports, agreements ...): the data every document keeps
    /// (identifier, type, number, date, description, attachments and subjects). Made from another document it
    /// takes that document's data over.
    /// </summary>
    public class Document : IDocument
    {
        private readonly List<IAttachment> attachments = new List<IAttachment>();
        private readonly List<IDocumentSubject> subjects = new List<IDocumentSubject>();
        private readonly IIdentifier typeId;

        public Document() : this(new CIdentifier(Guid.NewGuid())) { }

        public Document(IIdentifier id)
        {
            Id = id;
        }

        public Document(IDocument source)
        {
            Id = source.Id;
            typeId = source.TypeId;
            Number = source.Number;
            IssueDate = source.IssueDate;
            Description = source.Description;
            PoohDocumentUUID = source.PoohDocumentUUID;
            attachments.AddRange(source.Attachments);
            subjects.AddRange(source.Subjects);
        }

        public IIdentifier Id { get; protected set; }

        /// <summary>The type of the document this one was made from; a specialised document names its own.</summary>
        public virtual IIdentifier TypeId => typeId;

        public IDocumentsType DocumentsType
        {
            get
            {
                IDocumentsType type = null;
                if (TypeId != null && !TypeId.IsEmpty)
                    FDocumentsTypes.GetDocumentsType(TypeId, out type);
                return type;
            }
        }

        public string Number { get; set; }
        public DateTime? IssueDate { get; set; }
        public string Description { get; set; }
        public Guid? PoohDocumentUUID { get; set; }
        public List<IAttachment> Attachments => attachments;
        public List<IDocumentSubject> Subjects => subjects;

        public void AddAttachment(IAttachment attachment) => attachments.Add(attachment);
        public void RemoveAttachment(IAttachment attachment) => attachments.Remove(attachment);
        public void AddSubject(IDocumentSubject subject) => subjects.Add(subject);
    }
}
