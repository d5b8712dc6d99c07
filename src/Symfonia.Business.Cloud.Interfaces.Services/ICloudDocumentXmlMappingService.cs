using System.Threading.Tasks;
using System.Xml.Linq;

namespace Symfonia.Business.Cloud.Interfaces.Services
{
    /// <summary>Maps the XML of a program's document to the structured XML the cloud shows.</summary>
    public interface ICloudDocumentXmlMappingService
    {
        /// <summary>The structured XML, or null when the element is not a document this service maps.</summary>
        Task<XDocument> GenerateStructuredXmlAsync(XElement xmlElement);
    }
}
