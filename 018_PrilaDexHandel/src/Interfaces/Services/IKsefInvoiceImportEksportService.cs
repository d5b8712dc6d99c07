/*
 * Declares KSeF invoice exchange. Document batches of one base type are exported in two variants,
 * and invoices are imported. Invoice XML strings are built for saving to the database, for
 * printing, for submission or for export.
 */
namespace PrilaDex.Handel.Interfaces.Services
{
    using PrilaDex.Handel.BusinessLayer.Enums;

    /// <summary>
    /// Interfejs wrapper-a do servisu Lorvomex.PL.Common.eArchiveBusinessLayer.Ksef.Services.KsefInvoiceImportEksportService
    /// </summary>
    public interface IKsefInvoiceImportEksportService
    {
        void ExportInvoices(System.Collections.Generic.IEnumerable<int> documentIds, PrilaDex.Handel.BusinessLayer.Enums.DocumentBaseTypeEnum documentBaseType);

        /// <summary>
        /// Wysyłanie faktur v3 (FA(3)) do KSeF
        /// </summary>
        void ExportInvoicesV3(System.Collections.Generic.IEnumerable<int> documentIds, PrilaDex.Handel.BusinessLayer.Enums.DocumentBaseTypeEnum documentBaseType);

        void ImportInvoices();

        /// <summary>
        /// Unlike CreateInvoiceXmlForPrinting, this variant also saves the XML to the database.
        /// </summary>
        string CreateAndSaveInvoiceXmlToDatabase(int documentId, DocumentBaseTypeEnum documentBaseType);

        string CreateInvoiceXmlForPrinting(int documentId, DocumentBaseTypeEnum documentBaseType);

        string GetOrCreateInvoiceXmlV3ForSubmission(int documentId, DocumentBaseTypeEnum documentBaseType);

        /// <summary>
        /// batchContext is passed by ref, so the call may replace the caller's object. A batch
        /// therefore has to reuse the same variable across calls.
        /// </summary>
        string GetOrCreateInvoiceXmlV3ForSubmission(int documentId, DocumentBaseTypeEnum documentBaseType, ref object batchContext);
        string GetOrCreateInvoiceXmlV3ForExport(int documentId, DocumentBaseTypeEnum documentBaseType);
        /// <summary>
        /// Same ref batchContext contract as the submission overload.
        /// </summary>
        string GetOrCreateInvoiceXmlV3ForExport(int documentId, DocumentBaseTypeEnum documentBaseType, ref object batchContext);
    }
}
