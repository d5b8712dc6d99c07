using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>A wrapper that can give the whole form data it belongs to as an XML document.</summary>
    public abstract class MetadataDTOWrapper : TypeWrapper
    {
        /// <summary>The form data with the current values: the root DTO written out.</summary>
        public XDocument Xml
        {
            get
            {
                ITypeWrapper root = this;
                while (root.Parent != null)
                    root = root.Parent;
                var rootDto = root as MetadataDTOWrapper ?? this;
                return new XDocument(rootDto.WriteXml(rootDto.AddNewProperties));
            }
        }

        /// <summary>Write fields that were not in the data read (new forms, or when the caller asked for it).</summary>
        public bool AddNewProperties { get; set; }
    }
}
