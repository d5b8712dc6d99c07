using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using Symfonia.PL.Common.eArchive.DTO;

namespace Symfonia.PL.Common.eArchive.API.Interfaces
{
    /// <summary>
    /// Saves invoices' KSeF XML in the chosen folder, one file a document, named by the document's id and the invoice's
    /// number (Fa/P_2; a character that a file name cannot hold becomes "_"), e.g. "15_FVS 1_2026.xml"; a file of that
    /// name is replaced. A document whose XML is not well-formed or cannot be written is reported, the others are saved.
    /// FA(2) invoices are reported as not saved: no FA(2) XML is written here (KSeF takes the FA(3) structure).
    /// </summary>
    public class InvoiceFileExportService : IInvoiceFileExportService
    {
        public IEnumerable<DataFieldMessage> ExportInvoices(List<(FakturaV2, int)> invoices, string path) =>
            invoices.Select(i => Error(i.Item2, "faktura w strukturze FA(2) nie jest zapisywana do pliku, wyeksportuj ją w strukturze FA(3).")).ToList();

        public IEnumerable<DataFieldMessage> ExportInvoicesV3(List<(string, int)> xmlWithDocumentIds, string path)
        {
            var messages = new List<DataFieldMessage>();
            foreach (var (xml, documentId) in xmlWithDocumentIds)
            {
                try
                {
                    var number = XDocument.Parse(xml).Root.Elements().FirstOrDefault(e => e.Name.LocalName == "Fa")?
                        .Elements().FirstOrDefault(e => e.Name.LocalName == "P_2")?.Value;
                    var name = string.IsNullOrEmpty(number) ? documentId.ToString() : documentId + "_" + number;
                    name = string.Concat(name.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
                    File.WriteAllText(Path.Combine(path, name + ".xml"), xml, new UTF8Encoding(false));
                }
                catch (Exception e) when (e is XmlException || e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
                {
                    messages.Add(Error(documentId, e.Message));
                }
            }
            return messages;
        }

        private static DataFieldMessage Error(int documentId, string reason) => new DataFieldMessage
        {
            Message = $"Nie zapisano faktury dokumentu o identyfikatorze '{documentId}': {reason}",
            Severity = MessageSeverity.Error,
            XPath = "/"
        };
    }
}
