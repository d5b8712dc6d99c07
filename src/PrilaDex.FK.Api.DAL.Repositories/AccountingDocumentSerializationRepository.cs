using System.Xml;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>Documents exported as XML (the document the export service builds), written to the file chosen.</summary>
    public class AccountingDocumentSerializationRepository : IAccountingDocumentSerializationRepository
    {
        public void ExportDocumentsToXMLFile(string xmlDocString, string filePath)
        {
            var document = new XmlDocument();
            document.LoadXml(xmlDocString);
            document.Save(filePath);
        }
    }
}
