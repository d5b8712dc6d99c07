using System.IO;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>
    /// Załącznik dokumentu lub typu dokumentów: nazwa, treść i jej rodzaj.
    /// </summary>
    public interface IAttachment
    {
        IIdentifier Id { get; }
        string Name { get; set; }
        string Description { get; set; }
        Stream Content { get; set; }
        long Size { get; }
        AttachmentType Type { get; set; }
        AttachmentContentType ContentType { get; set; }
        AttachmentContentFormat ContentFormat { get; set; }
    }

    /// <summary>
    /// Rodzaj załącznika (rola w dokumencie).
    /// </summary>
    public enum AttachmentType
    {
        Unknown,
        Main,
        Data,
        Visualisation,
        Electronic,
        File,
        ImportableFile,
        SourceFile,
        Resource,
        Link,
        Internal,
        More,
        /// <summary>An attachment sent along with the document's own content.</summary>
        Additional
    }

    /// <summary>
    /// Typ treści załącznika: element słownika typów treści, wskazany identyfikatorem.
    /// </summary>
    public class AttachmentContentType : IAttachmentContentType
    {
        /// <summary>No content type (an empty identifier).</summary>
        public static readonly AttachmentContentType Empty = new AttachmentContentType(new CIdentifier());

        public AttachmentContentType(IIdentifier id)
        {
            Id = id;
        }

        public IIdentifier Id { get; }

        public override bool Equals(object obj)
        {
            var other = obj as AttachmentContentType;
            return other != null && Equals(Id, other.Id);
        }

        public override int GetHashCode()
        {
            return Id == null ? 0 : Id.GetHashCode();
        }

        /// <summary>The content type given by its dictionary element (its identifier).</summary>
        public AttachmentContentType(IIdentifiable element) : this(element.Id)
        {
        }
    }

    /// <summary>
    /// Format treści załącznika: element słownika formatów, wskazany identyfikatorem.
    /// </summary>
    public class AttachmentContentFormat
    {
        public AttachmentContentFormat(IIdentifier id)
        {
            Id = id;
        }

        public IIdentifier Id { get; }

        public override bool Equals(object obj)
        {
            var other = obj as AttachmentContentFormat;
            return other != null && Equals(Id, other.Id);
        }

        public override int GetHashCode()
        {
            return Id == null ? 0 : Id.GetHashCode();
        }

        /// <summary>The built-in PDF format.</summary>
        public static readonly AttachmentContentFormat Pdf = new AttachmentContentFormat(new CIdentifier(PredefinedResources.Dictionaries.AttachmentContentFormats.Elements.PdfFormat.Guid));

        /// <summary>The built-in XML format.</summary>
        public static readonly AttachmentContentFormat Xml = new AttachmentContentFormat(new CIdentifier(PredefinedResources.Dictionaries.AttachmentContentFormats.Elements.XmlFormat.Guid));
    }

    /// <summary>Typ treści załącznika (element słownika typów treści).</summary>
    public interface IAttachmentContentType
    {
        IIdentifier Id { get; }
    }
}
