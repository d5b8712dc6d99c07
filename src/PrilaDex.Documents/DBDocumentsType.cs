/*
 * Holds one document type's settings in memory. Its identifiers and texts are fixed at
 * construction, and its flags, image and parent are set afterwards; the supported items are filled
 * in through the Add methods. The provider and the two control types are not stored in the object:
 * each read asks FDocumentsTypes again, keyed by the type's Guid, so the result depends on what
 * has been registered at that moment. Each collection property hands out the same list its Add
 * method fills, so a caller holding it sees later additions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PrilaDex.Documents.Services;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex.Documents
{
    /// <summary>
    /// A document type as the installer and the plugins save it: its place in the types tree, texts, resources
    /// (attachments), classifications, the attachment content types, subject roles, link types and statuses it
    /// supports, the subject kinds it admits; its provider and controls are those registered for it in
    /// <see cref="FDocumentsTypes"/>.
    /// </summary>
    public class DBDocumentsType : IDocumentsType, IUIDocumentCreatable, IUIDocumentEditable,
        ISupportedAttachmentContentTypes, ISupportedDocumentSubjectRoles, ISupportedDocumentLinkTypes, ISupportedStatuses
    {
        /// <summary>
        /// The lists are created here and are readonly, so none of the collection properties
        /// returns null. A type that has had nothing added exposes empty sequences.
        /// </summary>
        private readonly List<IAttachment> attachments = new List<IAttachment>();
        private readonly List<IClasification> classifications = new List<IClasification>();
        private readonly List<ISupportedAttachmentContentType> attachmentContentTypes = new List<ISupportedAttachmentContentType>();
        private readonly List<ISupportedDocumentSubjectRole> subjectRoles = new List<ISupportedDocumentSubjectRole>();
        private readonly List<ISupportedDocumentLinkType> linkTypes = new List<ISupportedDocumentLinkType>();
        private readonly List<ISupportedStatus> statuses = new List<ISupportedStatus>();

        /// <summary>
        /// Only the two Guids are passed in, and each is wrapped in a new CIdentifier. ParentId,
        /// Image, the capability flags and SubjectKinds keep their defaults until a caller sets
        /// them.
        /// </summary>
        public DBDocumentsType(Guid uniqueId, Guid elementUniqueId, string symbol, string name, string description, string text, bool isActive)
        {
            Id = new CIdentifier(uniqueId);
            ElementId = new CIdentifier(elementUniqueId);
            Symbol = symbol;
            Name = name;
            Description = description;
            Text = text;
            IsActive = isActive;
        }

        public IIdentifier Id { get; }
        /// <summary>The element of the document types dictionary that stands for this type.</summary>
        public IIdentifier ElementId { get; }
        /// <summary>
        /// ParentId starts as CIdentifier.Empty rather than null.
        /// </summary>
        public IIdentifier ParentId { get; set; } = CIdentifier.Empty;
        public string Symbol { get; }
        public string Name { get; }
        public string Description { get; }
        public string Text { get; }
        public Image Image { get; set; }
        public bool IsActive { get; set; }
        public bool CanCreateNewDocument { get; set; }
        public bool CanEditDocument { get; set; }
        public SubjectKinds SubjectKinds { get; set; }

        /// <summary>
        /// This is not cached. Every read repeats the lookup, so a provider registered after the
        /// type was built is still found.
        /// </summary>
        public IDocumentProvider DocumentProvider => FDocumentsTypes.GetRegisteredDocumentProvider(Id.GuidId);
        /// <summary>
        /// This is the same per-read lookup as DocumentProvider, keyed by the control kind (New
        /// here, Document on the next line) as well as by the type's Guid.
        /// </summary>
        public Type NewDocumentControl => FDocumentsTypes.GetRegisteredDocumentControl(DocumentControlType.New, Id.GuidId);
        public Type DocumentControl => FDocumentsTypes.GetRegisteredDocumentControl(DocumentControlType.Document, Id.GuidId);

        public List<IAttachment> Attachments => attachments;
        /// <summary>
        /// The attachment is appended as given. Unlike AddClassification, this method does no null
        /// or duplicate test.
        /// </summary>
        public void AddAttachment(IAttachment attachment) => attachments.Add(attachment);

        public IEnumerable<IClasification> Classifications => classifications;

        /// <summary>Classifies the type's documents by the classification too (once).</summary>
        public void AddClassification(IClasification classification)
        {
            // Classifications are matched by Id.GuidId, not by reference, and a null argument is
            // ignored. For example, adding two separate objects with the same Guid keeps only the
            // first; the second is dropped even if its other data differs.
            if (classification != null && !classifications.Exists(c => c.Id.GuidId == classification.Id.GuidId))
                classifications.Add(classification);
        }

        /// <summary>
        /// The list itself is returned, typed as IEnumerable. The same pattern holds for subject
        /// roles, link types and statuses below, each appended by its Add method without checks.
        /// </summary>
        public IEnumerable<ISupportedAttachmentContentType> SupportedAttachmentContentTypes => attachmentContentTypes;
        public void AddAttachmentContentType(ISupportedAttachmentContentType attachmentContentType) => attachmentContentTypes.Add(attachmentContentType);

        public IEnumerable<ISupportedDocumentSubjectRole> SupportedDocumentSubjectRoles => subjectRoles;
        public void AddDocumentSubjectRole(ISupportedDocumentSubjectRole subjectRole) => subjectRoles.Add(subjectRole);

        public IEnumerable<ISupportedDocumentLinkType> SupportedDocumentLinkTypes => linkTypes;
        public void AddDocumentLinkType(ISupportedDocumentLinkType linkType) => linkTypes.Add(linkType);

        public IEnumerable<ISupportedStatus> SupportedStatuses => statuses;
        public void AddStatus(ISupportedStatus status) => statuses.Add(status);
    }
}
