using System.Xml.Linq;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>Builds the initial (empty) form data of a data name from its data metadata.</summary>
    public interface IXmlCreationService
    {
        XDocument GetInitialData(string dataName);

        XDocument GetInitialDataFromXml(string dataMetadataXml);
    }
}
