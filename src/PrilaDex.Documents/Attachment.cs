using System.IO;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>
    /// Załącznik: rodzaj, nazwa, format i typ treści, opis oraz treść skopiowana do pamięci
    /// (źródłowy strumień lub plik może zostać zamknięty albo usunięty po utworzeniu załącznika).
    /// </summary>
    public class Attachment : IAttachment
    {
        private MemoryStream _content;

        public Attachment()
        {
            Id = CIdentifier.Empty;
        }

        public Attachment(AttachmentType type, string name, AttachmentContentType contentType, Stream content)
            : this(type, name, null, contentType, content, null)
        {
        }

        public Attachment(AttachmentType type, string name, AttachmentContentType contentType, Stream content, string description)
            : this(type, name, null, contentType, content, description)
        {
        }

        /// <summary>An attachment of the content; its size is the content's (the given size is the source's, the same).</summary>
        public Attachment(AttachmentType type, string name, IAttachmentContentType contentType, long size, Stream content, string description)
            : this(type, name, null, contentType == null ? null : contentType as AttachmentContentType ?? new AttachmentContentType(contentType.Id), content, description)
        {
        }

        public Attachment(AttachmentType type, string name, AttachmentContentFormat contentFormat, AttachmentContentType contentType, Stream content, string description)
            : this()
        {
            Type = type;
            Name = name;
            ContentFormat = contentFormat;
            ContentType = contentType;
            Content = content;
            Description = description;
        }

        public IIdentifier Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public AttachmentType Type { get; set; }
        public AttachmentContentType ContentType { get; set; }
        public AttachmentContentFormat ContentFormat { get; set; }

        /// <summary>
        /// Treść załącznika, ustawiona na początek. Przypisanie kopiuje strumień od jego bieżącej pozycji.
        /// </summary>
        public Stream Content
        {
            get
            {
                if (_content != null) _content.Seek(0, SeekOrigin.Begin);
                return _content;
            }
            set
            {
                if (value == null)
                {
                    _content = null;
                    return;
                }
                var copy = new MemoryStream();
                value.CopyTo(copy);
                copy.Seek(0, SeekOrigin.Begin);
                _content = copy;
            }
        }

        public long Size
        {
            get { return _content == null ? 0 : _content.Length; }
        }
    }

    /// <summary>
    /// Załącznik z pliku (rodzaj File): treść z podanego strumienia albo wczytana z pliku na dysku.
    /// </summary>
    public interface IAttachmentFile : IAttachment
    {
    }

    /// <summary>
    /// Załącznik plikowy; treść jest kopiowana w chwili utworzenia.
    /// </summary>
    public class AttachmentFile : Attachment, IAttachmentFile
    {
        public AttachmentFile()
        {
            Type = AttachmentType.File;
        }

        public AttachmentFile(string name, Stream content)
            : this(name, null, content)
        {
        }

        public AttachmentFile(string name, AttachmentContentType contentType, Stream content)
            : base(AttachmentType.File, name, contentType, content)
        {
        }

        public AttachmentFile(string path)
            : this(null, path)
        {
        }

        public AttachmentFile(AttachmentContentType contentType, string path)
            : this()
        {
            Name = Path.GetFileName(path);
            ContentType = contentType;
            using (var stream = File.OpenRead(path))
                Content = stream;
        }
    }
}
