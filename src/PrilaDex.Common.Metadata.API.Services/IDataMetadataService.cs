using System.Xml.Linq;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>Gives the data metadata (the field definitions) of a data name.</summary>
    public interface IDataMetadataService
    {
        string GetDataMetadataXml(string dataName);

        XDocument GetDataMetadataXDoc(string dataName);
    }
}
