/*
 * Builds one XML export of accounting documents from the Sage50 document API and hands XML text to
 * a repository for writing to a file. SerializeDocumentsToXML opens a single PDokument through
 * NewPDokument, loads each requested document into it in turn, and merges their XML under a common
 * Root element before stripping e-Faktura elements. The COM document object is released once
 * serialization ends, whether or not it succeeded. ExportDocumentsToXMLFile does no XML work of
 * its own and only passes its arguments to the repository.
 */
using MXDokSage50;
using PrilaDex.FK.Api.DAL.Sage50.ITG;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Services;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    public partial class AccountingDocumentExportImportService : IAccountingDocumentExportImportService
    {
        private readonly IDateProvider dateProvider;
        private readonly IAccountingDocumentSerializationRepository accountingDocumentSerializationRepository;

        public AccountingDocumentExportImportService(IDateProvider dateProvider, ITGInitializer itgInitializer, IAccountingDocumentSerializationRepository accountingDocumentSerializationRepository)
        {
            this.dateProvider = dateProvider;
            this.itgInitializer = itgInitializer;
            this.accountingDocumentSerializationRepository = accountingDocumentSerializationRepository;
        }

        /// <summary>
        /// Sets the shared ITG object's current date to the posting date before opening, so the
        /// document is opened against that date; the open argument joins the year id and "BUFOR"
        /// with a semicolon.
        /// </summary>
        private PDokument NewPDokument(short yearId)
        {
            PDokument pDokument = new PDokument();
            itgInitializer.ITG.CurrentDate = dateProvider.GetCurrentPostingDate();
            pDokument.Open($"{yearId};BUFOR", itgInitializer.ITG);

            return pDokument;
        }
        /// <summary>
        /// Returns "&lt;Root /&gt;" when the list is empty; otherwise each document's XML becomes
        /// one child of Root, in the list's order.
        /// </summary>
        public string SerializeDocumentsToXML(short yearId, ICollection<int> documentList)
        {
            var pDokument = NewPDokument(yearId);
            try
            {
                var exportXmlDoc = new XmlDocument();
                var exportRootNode = exportXmlDoc.CreateElement("Root");
                exportXmlDoc.AppendChild(exportRootNode);

                foreach (var documentReference in documentList)
                {
                    // The same PDokument is reloaded for every id, so its XML has to be read
                    // before the next GetByID call replaces it.
                    pDokument.GetByID(documentReference);
                    var xmlDocAsString = pDokument.GiveXML(0);
                    var partialXmlDoc = new XmlDocument();
                    partialXmlDoc.LoadXml(xmlDocAsString);
                    var importNode = exportXmlDoc.ImportNode(partialXmlDoc.DocumentElement, true);
                    exportRootNode.AppendChild(importNode);
                }

                // The descendant path removes every e-Faktura element at any depth, whichever
                // document it came from.
                var xPath = "//e-Faktura";
                var nodes = exportXmlDoc.SelectNodes(xPath);
                foreach (XmlNode node in nodes)
                {
                    node.ParentNode?.RemoveChild(node);
                }

                return exportXmlDoc.OuterXml;
            }
            finally
            {
                if (pDokument != null)
                {
                    // Runs even when a GetByID, GiveXML or LoadXml call throws.
                    Marshal.ReleaseComObject(pDokument);
                }
            }
        }

        public void ExportDocumentsToXMLFile(string xmlDocString, string filePath)
        {
            accountingDocumentSerializationRepository.ExportDocumentsToXMLFile(xmlDocString, filePath);
        }
    }
}
