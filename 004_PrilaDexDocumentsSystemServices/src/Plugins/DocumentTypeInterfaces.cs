/*
 * Contracts a document-type plugin implements. One part installs the type into the system and the
 * other registers it in the application. Both extend IIdentifiableDocumentType, so one UniqueId
 * can identify both halves of the same type. Installation adds classification, display and filter
 * definitions, plus the supported attachments, subject roles, link types and statuses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using PrilaDex.Documents;

namespace PrilaDex.DocumentsSystem.Services.Plugins
{
    /// <summary>
    /// Typ dokumentu posiadający identyfikator klasyfikacji.
    /// </summary>
    public interface IClassifiableDocumentType
    {
        Guid ClassificationUniqueId { get; }
    }

    /// <summary>
    /// Typ dokumentu posiadający unikalny identyfikator.
    /// </summary>
    public interface IIdentifiableDocumentType
    {
        Guid UniqueId { get; }
    }

    /// <summary>
    /// Typ dokumentu instalowany w systemie.
    /// </summary>
    public interface IInstallableDocumentType : IIdentifiableDocumentType, IClassifiableDocumentType
    {
        string Symbol { get; }

        string Name { get; }

        string Description { get; }

        Guid ElementUniqueId { get; }

        Guid ParentUniqueId { get; }

        bool CanCreateDocument { get; }

        bool CanEditDocument { get; }

        string Text { get; }

        Image Image { get; }

        /// <summary>
        /// The display definition comes as an XmlReader and the filter as an XmlSchema.
        /// </summary>
        XmlReader DisplayDefinition { get; }

        XmlSchema FilterSchema { get; }

        IEnumerable<InstallableSupportedAttachmentContentType> AttachmentContentTypes { get; }

        IEnumerable<InstallableSupportedDocumentSubjectRole> SubjectRoles { get; }

        /// <summary>
        /// Unlike the other supported sets, subject kinds are a single SubjectKinds value.
        /// </summary>
        SubjectKinds SubjectKinds { get; }

        IEnumerable<InstallableSupportedDocumentLinkType> LinkTypes { get; }

        IEnumerable<InstallableSupportedDocumentStatus> Statuses { get; }
    }

    /// <summary>
    /// Typ dokumentu rejestrowany w aplikacji.
    /// </summary>
    public interface IRegistrableDocumentType : IIdentifiableDocumentType
    {
        /// <summary>
        /// The provider and both controls are given as Type values rather than instances.
        /// </summary>
        Type DocumentProvider { get; }

        Type NewDocumentControl { get; }

        Type DocumentControl { get; }

        IEnumerable<RegistrableSupportedDocumentAction> Actions { get; }
    }
}
