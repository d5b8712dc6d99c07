using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Common.Metadata.API.DTO;
using Symfonia.PL.Common.eArchive.API.Const;
using Symfonia.PL.Common.eArchive.API.DTO;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.FA3;

namespace Symfonia.PL.Common.eArchive.API.Interfaces
{
    /// <summary>
    /// Reads the chosen files and checks that each holds a KSeF invoice (a Faktura whose header's form code is FA);
    /// a file that cannot be read or is not one is reported and left out. The invoices read go, as purchase invoices
    /// with their number (Fa/P_2), XML and file name, to the e-archive service's import (which makes the documents and
    /// runs the KSeF import customizations through the program); what that service answers, or its failure, is
    /// reported as well.
    /// </summary>
    public class InvoiceFileImportService : IInvoiceFileImportService
    {
        private readonly IeArchiveOperationService _eArchiveOperationService;

        public InvoiceFileImportService(IeArchiveOperationService eArchiveOperationService)
        {
            _eArchiveOperationService = eArchiveOperationService;
        }

        public IEnumerable<DataFieldMessage> ImportInvoices(IEnumerable<string> paths)
        {
            var messages = new List<DataFieldMessage>();
            var invoices = new List<FakturaXmlDtoV3>();
            foreach (var path in paths ?? Enumerable.Empty<string>())
            {
                try
                {
                    var xml = File.ReadAllText(path);
                    var root = XDocument.Parse(xml).Root;
                    var ns = root.Name.Namespace;
                    if (root.Name.LocalName != "Faktura" || (string)root.Element(ns + "Naglowek")?.Element(ns + "KodFormularza") != "FA")
                    {
                        messages.Add(Error($"Plik '{Path.GetFileName(path)}' nie zawiera faktury w formacie KSeF."));
                        continue;
                    }
                    invoices.Add(new FakturaXmlDtoV3
                    {
                        InvoiceBoundEnumType = InvoiceBoundEnumType.Purchase,
                        InvoiceNumber = (string)root.Element(ns + "Fa")?.Element(ns + "P_2"),
                        XmlContent = xml,
                        IndexFileName = Path.GetFileName(path)
                    });
                }
                catch (Exception e) when (e is XmlException || e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
                {
                    messages.Add(Error($"Nie udało się odczytać pliku '{Path.GetFileName(path)}': {e.Message}"));
                }
            }

            if (invoices.Any())
            {
                try
                {
                    var results = DispatcherFrameScope.Execute(() => _eArchiveOperationService.ExecuteOperationAsync<ExecuteOperationResult, List<FakturaXmlDtoV3>>(
                        EArchiveOperationNames.ImportInvoicesFromFiles, invoices));
                    messages.AddRange(results.SelectMany(r => r?.ResultData as IEnumerable<DataFieldMessage> ?? Enumerable.Empty<DataFieldMessage>()));
                }
                catch (Exception e)
                {
                    messages.Add(Error($"Nie zaimportowano faktur ({string.Join(", ", invoices.Select(i => i.IndexFileName))}): {e.Message}"));
                }
            }
            return messages;
        }

        private static DataFieldMessage Error(string message) => new DataFieldMessage { Message = message, Severity = MessageSeverity.Error, XPath = "/" };
    }
}
