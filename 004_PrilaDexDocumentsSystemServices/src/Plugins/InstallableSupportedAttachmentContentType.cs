namespace PrilaDex.DocumentsSystem.Services.Plugins
{
    using PrilaDex.DocumentsSystem.Services.Resources;
    using System;
    using System.Xml;
    using System.Xml.Schema;

    /// <summary>
    /// Definicja rodzżju załącznika.
    /// </summary>
    public class InstallableSupportedAttachmentContentType
    {
        #region Internal Fields

        /// <summary>
        /// Unikalny identyfikator.
        /// </summary>
        private Guid uniqueId;

        /// <summary>
        /// Unikalny identyfikator schemy XML.
        /// </summary>
        private Guid schemaUniqueId;

        /// <summary>
        /// Wskazuje czy w jednym dokumencie może być tylko jeden załącznik tego typu.
        /// </summary>
        private bool onlyOne;

        /// <summary>
        /// Schema XML
        /// </summary>
        private XmlSchema schema;
        #endregion

        #region Constructor
        /// <summary>
        /// Tworzy nowy obiekt klasy <see cref="InstallableSupportedAttachmentContentType"/>.
        /// </summary>
        /// <param name="uniqueId">Unikalny identyfikator.</param>
        /// <param name="schemaUniqueId">Indentyfikator typu załącznika wskazującego schemat XML.</param>
        /// <param name="schema">Schema XML.</param>
        /// <param name="onlyOne">Wskazuje czy w jednym dokumencie może być tylko jeden załącznik tego typu.</param>
        public InstallableSupportedAttachmentContentType(Guid uniqueId, Guid schemaUniqueId, XmlReader schema, bool onlyOne)
        {
            // Only the unique identifier is required; schemaUniqueId may be Guid.Empty and the
            // schema may be absent.
            if (uniqueId == Guid.Empty)
            {
                throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "uniqueId");
            }

            this.uniqueId = uniqueId;
            this.schemaUniqueId = schemaUniqueId;

            // With no reader, Schema stays null, which is what the shorter constructors produce.
            if (schema != null)
            {
                // The reader is consumed here at construction; with no validation handler, an
                // invalid schema throws instead of being reported.
                this.schema = XmlSchema.Read(schema, null);
            }

            this.onlyOne = onlyOne;
        }

        /// <summary>
        /// Tworzy nowy obiekt klasy <see cref="InstallableSupportedAttachmentContentType"/>.
        /// </summary>
        /// <param name="uniqueId">Unikalny identyfikator.</param>
        /// <param name="onlyOne">Wskazuje czy w jednym dokumencie może być tylko jeden załącznik tego typu.</param>
        public InstallableSupportedAttachmentContentType(Guid uniqueId, bool onlyOne)
            : this(uniqueId, Guid.Empty, null, onlyOne)
        {
        }

        /// <summary>
        /// Tworzy nowy obiekt klasy <see cref="InstallableSupportedAttachmentContentType"/>.
        /// </summary>
        /// <param name="uniqueId">Unikalny identyfikator.</param>
        public InstallableSupportedAttachmentContentType(Guid uniqueId)
            : this(uniqueId, false)
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Pobiera identyfikator obiektu.
        /// </summary>
        public Guid UniqueId
        {
            get 
            { 
                return this.uniqueId; 
            }
        }

        /// <summary>
        /// Pobiera identyfiaktor schemy XML.
        /// </summary>
        public Guid SchemaUniqueId
        {
            get 
            { 
                return this.schemaUniqueId; 
            }
        }

        /// <summary>
        /// Pobiera schemę XML.
        /// </summary>
        public XmlSchema Schema
        {
            get 
            { 
                return this.schema; 
            }
        }

        /// <summary>
        /// Pobiera wartość wskazującą czy w jednym dokumencie może być tylko jeden załącznik tego typu
        /// </summary>
        public bool OnlyOne
        {
            get 
            { 
                return this.onlyOne;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Zwraca ciąg reprezentujący dany obiekt
        /// </summary>
        /// <returns>Ciąg reprezentujący dany obiekt.</returns>
        public override string ToString()
        {
            // The Guid text identifies the type, because no description is kept.
            return this.uniqueId.ToString();
        }
        #endregion
    }
}
