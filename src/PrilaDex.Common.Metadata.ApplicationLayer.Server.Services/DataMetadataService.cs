using System.IO;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Services
{
    /// <summary>
    /// The program's data metadata: one document a data name (resources/metadata/data/NAME.xml,
    /// embedded as PrilaDex.Metadata.Data.NAME.xml). A name with no document gives null.
    /// </summary>
    public class DataMetadataService : IDataMetadataService
    {
        public string GetDataMetadataXml(string dataName)
        {
            return ReadDocument("Data", dataName);
        }

        public XDocument GetDataMetadataXDoc(string dataName)
        {
            var xml = GetDataMetadataXml(dataName);
            return xml == null ? null : XDocument.Parse(xml);
        }

        /// <summary>The text of the embedded metadata document of the kind (Data, UI) and name, or null.</summary>
        internal static string ReadDocument(string kind, string dataName)
        {
            if (string.IsNullOrEmpty(dataName))
                return null;
            using (var stream = typeof(DataMetadataService).Assembly.GetManifestResourceStream("PrilaDex.Metadata." + kind + "." + dataName + ".xml"))
            {
                if (stream == null)
                    return null;
                using (var reader = new StreamReader(stream))
                    return reader.ReadToEnd();
            }
        }
    }
}
