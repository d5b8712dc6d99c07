/*
 * SerializeDocumentsToXML turns the chosen documents of a year into an XML string.
 * ExportDocumentsToXMLFile then writes that string to a file.
 */
using System.Collections.Generic;

namespace PrilaDex.FK.Api.Interfaces.Services
{
    public interface IAccountingDocumentExportImportService
    {
        string SerializeDocumentsToXML(short yearId, ICollection<int> documentList);
        void ExportDocumentsToXMLFile(string xmlDocString, string filePath);
    }
}
