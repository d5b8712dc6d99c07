using System.Xml.Linq;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>A form DTO or a part of one: a set of named fields.</summary>
    public interface IComplexTypeWrapper : ITypeWrapper
    {
        IMetadataDTOFactory MetadataDTOFactory { get; set; }

        /// <summary>The whole form data this DTO belongs to.</summary>
        XDocument Xml { get; }

        ITypeWrapper GetField(string name);

        bool Validate();
    }
}
