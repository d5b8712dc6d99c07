using System.IO;
using static PrilaDex.DocumentsSystem.Services.DataSet.DataSetTemplates;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services {

	#region TemplateDefinition

	/// <summary>
	/// Template definition built from a data row, another definition, template data or a bare type;
	/// id and version come from the source where it has them.
	/// </summary>
	public sealed class TemplateDefinition : ITemplateDefinition {

		IIdentifier id;
		string name;
		string description;
		TemplateType type;
		bool isPredefined;
		bool isDefault;
        bool isActive;
        long contentsize;
		string contenttype;
		Stream content;
		int version;

        /// <summary>
        /// Content goes through the property so ContentSize is filled from the stream length.
        /// </summary>
        private TemplateDefinition(TemplateType type, string name, string description,
            string contentType, Stream content, bool predefined, bool active, bool defaultValue) {
			this.type = type;
			this.name = name;
			this.description = description;
			this.contenttype = contentType;
			this.isPredefined = predefined;
			this.isActive = active;
			this.isDefault = defaultValue;
            Content = content;
			// New definitions get a fresh identifier and version 1 unless a calling constructor
			// overwrites them.
			this.id = new CIdentifier();
			this.version = 1;
		}

		internal TemplateDefinition(TemplateType type, string name, string description,
			string contentType, Stream content)
            : this(type, name, description, contentType, content, false, true, true) {
            
		}

        /// <summary>
        /// Templates built from TemplateData are always predefined, active and default.
        /// </summary>
        internal TemplateDefinition(TemplateService.TemplateData data)
            : this(
            data.Type, data.Name, data.Description, data.ContentType,
            data.Content, true, true, true) {
        }

        /// <summary>
        /// Copies the values, but shares the source's Content stream and identifier instead of
        /// cloning them.
        /// </summary>
        internal TemplateDefinition(ITemplateDefinition definition)
            : this(
                definition.Type, definition.Name, definition.Description, definition.ContentType,
                definition.Content, definition.Predefined, definition.Active, definition.Default) {
            this.id = definition.Id;
            this.version = definition.Version;
        }

		/// <summary>
		/// Content bytes are wrapped in a MemoryStream, so ContentSize equals the byte array
		/// length, e.g. 2048 bytes gives 2048.
		/// </summary>
		internal TemplateDefinition(TemplatesRow row)
			: this((TemplateType)row.Type, row.Name, row.Description, row.ContentType,
				new MemoryStream(row.Content), row.Predefined, row.Active, row.Default) {

			this.id = new CIdentifier(row.Id, row.Guid);
			this.version = row.Version;

			// kolumna jest nullable, ale i tak ja oprozniamy

			if (string.IsNullOrEmpty(this.description))
				this.description = string.Empty;
		}

		/// <summary>
		/// Empty definition: active, not default, no content, so ContentSize is 0.
		/// </summary>
		public TemplateDefinition(TemplateType type)
            : this(type, null, null, null, null, false, true, false) {
        }

		#region ITemplateDefinition Members

		public IIdentifier Id {
			get { return this.id; }
		}

		public string Name {
			get { return this.name; }
			set { this.name = value; }
		}

		public string Description {
			get { return this.description; }
			set { this.description = value; }
		}

		public TemplateType Type {
			get { return this.type; }
		}

		public bool Default {
			get { return isDefault; }
			internal set { isDefault = value; }
		}

        public bool Active {
            get { return isActive; }
            set { isActive = value; }
        }

		public bool Predefined {
			get { return this.isPredefined; }
		}

		public long ContentSize {
			get { return this.contentsize; }
		}

		public string ContentType {
			get { return this.contenttype; }
			set { this.contenttype = value; }
		}

		public Stream Content {
			get { return this.content; }
			set {
				this.content = value;

				if (this.content == null) {
					this.contentsize = 0;
				} else {
					// Length throws on streams that cannot seek.
					this.contentsize = this.content.Length;
				}
			}
		}

		public int Version {
			get { return this.version; }
			internal set { this.version = value; }
		}

		#endregion
	}

	#endregion
}
