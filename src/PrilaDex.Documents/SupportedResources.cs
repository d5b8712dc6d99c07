using System.Collections.Generic;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>An attachment content type a document type accepts: its schema (if any) and whether one such attachment only is allowed.</summary>
    public interface ISupportedAttachmentContentType
    {
        IIdentifier Id { get; }
        IIdentifier SchemaId { get; }
        bool OnlyOne { get; }
    }

    /// <summary>A document type that names the attachment content types it accepts.</summary>
    public interface ISupportedAttachmentContentTypes
    {
        IEnumerable<ISupportedAttachmentContentType> SupportedAttachmentContentTypes { get; }
        void AddAttachmentContentType(ISupportedAttachmentContentType attachmentContentType);
    }

    /// <summary>A status a document type supports, under its status type (ExtraId).</summary>
    public interface ISupportedStatus
    {
        IIdentifier Id { get; }
        IIdentifier ExtraId { get; }
        /// <summary>The status's name, as saved in the statuses dictionary.</summary>
        string Name { get; }
        /// <summary>The status type (dictionary element) the status is supported under; null when none is given or saved.</summary>
        Symfonia.Common.StructTree.Struct.IElement StateType { get; }
    }

    /// <summary>A document type that names the statuses its documents may take.</summary>
    public interface ISupportedStatuses
    {
        IEnumerable<ISupportedStatus> SupportedStatuses { get; }
        void AddStatus(ISupportedStatus status);
    }

    /// <summary>A subject role a document type supports, and whether one subject only may have it.</summary>
    public interface ISupportedDocumentSubjectRole
    {
        IIdentifier Id { get; }
        bool OnlyOne { get; }
    }

    /// <summary>A document type that names the subject roles of its documents.</summary>
    public interface ISupportedDocumentSubjectRoles
    {
        IEnumerable<ISupportedDocumentSubjectRole> SupportedDocumentSubjectRoles { get; }
        void AddDocumentSubjectRole(ISupportedDocumentSubjectRole subjectRole);
    }

    /// <summary>A link type a document type supports, and whether one link only of it is allowed.</summary>
    public interface ISupportedDocumentLinkType
    {
        IIdentifier Id { get; }
        bool OnlyOne { get; }
    }

    /// <summary>A document type that names the link types of its documents.</summary>
    public interface ISupportedDocumentLinkTypes
    {
        IEnumerable<ISupportedDocumentLinkType> SupportedDocumentLinkTypes { get; }
        void AddDocumentLinkType(ISupportedDocumentLinkType linkType);
    }

    public class SupportedAttachmentContentType : ISupportedAttachmentContentType
    {
        public SupportedAttachmentContentType(IIdentifier id, IIdentifier schemaId, bool onlyOne)
        {
            Id = id;
            SchemaId = schemaId;
            OnlyOne = onlyOne;
        }

        public IIdentifier Id { get; }
        public IIdentifier SchemaId { get; }
        public bool OnlyOne { get; }
    }

    /// <summary>A supported status together with the status type it is supported under.</summary>
    public class SupportedDocumentTypedStatus : ISupportedStatus
    {
        public SupportedDocumentTypedStatus(IIdentifier id, IIdentifier typeId)
        {
            Id = id;
            ExtraId = typeId;
        }

        public IIdentifier Id { get; }
        public IIdentifier ExtraId { get; }

        public string Name
        {
            get
            {
                Symfonia.Common.StructTree.Struct.FElements.GetElementByGuid(Id.GuidId, out var element);
                return element?.Name;
            }
        }

        public Symfonia.Common.StructTree.Struct.IElement StateType
        {
            get
            {
                if (CIdentifier.IsNullOrEmpty(ExtraId))
                    return null;
                Symfonia.Common.StructTree.Struct.FElements.GetElementByGuid(ExtraId.GuidId, out var element);
                return element;
            }
        }
    }

    public class SupportedDocumentSubjectRole : ISupportedDocumentSubjectRole
    {
        public SupportedDocumentSubjectRole(IIdentifier id, bool onlyOne)
        {
            Id = id;
            OnlyOne = onlyOne;
        }

        public IIdentifier Id { get; }
        public bool OnlyOne { get; }
    }

    public class SupportedDocumentLinkType : ISupportedDocumentLinkType
    {
        public SupportedDocumentLinkType(IIdentifier id, bool onlyOne)
        {
            Id = id;
            OnlyOne = onlyOne;
        }

        public IIdentifier Id { get; }
        public bool OnlyOne { get; }
    }

    /// <summary>Which control of a document type is meant: the one that creates a new document, or the one that shows a document.</summary>
    public enum DocumentControlType
    {
        New,
        Document
    }
}
