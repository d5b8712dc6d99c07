/*
 * Exports chosen sell or purchase invoices to KSeF XML files, imports KSeF files, and produces the
 * schema-V3 invoice XML that is stored for each document and handed out for printing, submission
 * or export. Every V3 path goes through CreateAndSaveInvoiceXmlToDatabaseV3. It returns null for
 * documents that are missing, are not KSeF documents or were already sent. Otherwise it either
 * regenerates the XML from invoice data or reuses the stored XML, according to the work-parameter
 * update mode. Regenerated XML is diffed element by element against the stored copy; differences
 * go to the document audit and, in ask mode, to a WPF confirmation popup whose answer can carry
 * across a batch through a boxed bool passed by ref. Generation may run a customization over the
 * invoice object, whose effect is diffed, logged and, in one mode, checked against a fixed list of
 * protected amount and tax-identifier fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PrilaDex.Handel.BusinessLayer.Enums;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using Symfonia.PL.Common.eArchive.API.Interfaces;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Interfaces.DTO.Controls;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Xml.Linq;
using System.Xml.XPath;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public class KsefInvoiceImportEksportService : IKsefInvoiceImportEksportService
    {
        /// <summary>
        /// All dependencies are held as Lazy, so each one is created only on its first Value
        /// access; a call path that never touches a service never resolves it.
        /// </summary>
        private readonly Lazy<IInvoiceDataService> _invoiceDataService;
        private readonly Lazy<IInvoiceFileExportService> _invoiceFileExportService;
        private readonly Lazy<IKsefFileService> _ksefFileService;
        private readonly Lazy<IKsefInvoiceExportValidationService> _ksefInvoiceExportValidationService;
        private readonly Lazy<IValidationInfoUIService> _validationInfoUIService;
        private readonly Lazy<IKsefSendingHistoryService> _ksefSendingHistoryService;
        private readonly Lazy<IInvoiceFileImportService> _invoiceFileImportService;
        private readonly Lazy<IKsefInvoiceConvertService> _ksefInvoiceConvertService;
        private readonly Lazy<IKsefAdditionalSettingsRepository> _additionalSettingsRepository;
        private readonly Lazy<IKsefDocumentXmlRepository> _ksefDocumentXmlRepository;
        private readonly Lazy<IWorkParametersRepository> _workParametersRepository;
        private readonly Lazy<IMetadataDTOFactory> _metadataDTOFactory;
        private readonly Lazy<IPopupUIService> _popupUIService;
        private readonly Lazy<ICustomizationExecutionService> _customizationExecutionService;
        private readonly Lazy<IKsefDocumentAuditRepository> _ksefDocumentAudit;

        /// <summary>
        /// Initializes a new instance of the <see cref="KsefInvoiceImportEksportService"/> class.
        /// </summary>
        /// <param name="invoiceDataService">The service used to retrieve invoice data.</param>
        /// <param name="invoiceFileExportService">The service used for exporting invoice files.</param>
        /// <param name="ksefFileService">The service for KSeF file operations.</param>
        /// <param name="ksefInvoiceExportValidationService">The service for validating KSeF invoices before export.</param>
        /// <param name="validationInfoUIService">The service for displaying validation information.</param>
        /// <param name="ksefSendingHistoryService">The service for managing KSeF sending history.</param>
        /// <param name="invoiceFileImportService">The service used for importing invoice files.</param>
        /// <param name="ksefInvoiceConvertService">The service for converting invoices to KSeF XML format.</param>
        /// <param name="additionalSettingsRepository">The repository for additional KSeF settings.</param>
        /// <param name="ksefDocumentXmlRepository">The repository for storing and retrieving KSeF document XMLs.</param>
        /// <param name="workParametersRepository">The repository for KSeF work parameters.</param>
        /// <param name="metadataDTOFactory">The factory for creating metadata DTOs.</param>
        /// <param name="popupUIService">The service for displaying popup UI elements.</param>
        /// <param name="customizationExecutionService">The service for executing XML generation customizations.</param>
        /// <param name="ksefDocumentAudit">The repository for KSeF document audit operations.</param>
        public KsefInvoiceImportEksportService(
            Lazy<IInvoiceDataService> invoiceDataService,
            Lazy<IInvoiceFileExportService> invoiceFileExportService,
            Lazy<IKsefFileService> ksefFileService,
            Lazy<IKsefInvoiceExportValidationService> ksefInvoiceExportValidationService,
            Lazy<IValidationInfoUIService> validationInfoUIService,
            Lazy<IKsefSendingHistoryService> ksefSendingHistoryService,
            Lazy<IInvoiceFileImportService> invoiceFileImportService,
            Lazy<IKsefInvoiceConvertService> ksefInvoiceConvertService,
            Lazy<IKsefAdditionalSettingsRepository> additionalSettingsRepository,
            Lazy<IKsefDocumentXmlRepository> ksefDocumentXmlRepository,
            Lazy<IWorkParametersRepository> workParametersRepository,
            Lazy<IMetadataDTOFactory> metadataDTOFactory,
            Lazy<IPopupUIService> popupUIService,
            Lazy<ICustomizationExecutionService> customizationExecutionService,
            Lazy<IKsefDocumentAuditRepository> ksefDocumentAudit
            )
        {
            _invoiceDataService = invoiceDataService;
            _invoiceFileExportService = invoiceFileExportService;
            _ksefFileService = ksefFileService;
            _ksefInvoiceExportValidationService = ksefInvoiceExportValidationService;
            _validationInfoUIService = validationInfoUIService;
            _ksefSendingHistoryService = ksefSendingHistoryService;
            _invoiceFileImportService = invoiceFileImportService;
            _ksefInvoiceConvertService = ksefInvoiceConvertService;
            _additionalSettingsRepository = additionalSettingsRepository;
            _ksefDocumentXmlRepository = ksefDocumentXmlRepository;
            _workParametersRepository = workParametersRepository;
            _ksefDocumentAudit = ksefDocumentAudit;

            _metadataDTOFactory = metadataDTOFactory;
            _popupUIService = popupUIService;
            _customizationExecutionService = customizationExecutionService;
        }

        /// <summary>
        /// Exports invoices in KSeF format.
        /// </summary>
        /// <param name="documentIds">Collection of document IDs to export.</param>
        /// <param name="documentBaseType">The type of document to export.</param>
        public void ExportInvoices(IEnumerable<int> documentIds, DocumentBaseTypeEnum documentBaseType)
        {
            // A null or empty id list ends the call before the save path is requested, so nothing
            // is shown and no history is written.
            if (documentIds is null || !documentIds.Any())
                return;

            // A null or empty save path aborts the export before any document is validated.
            string path = _ksefFileService.Value.GetSavePath();
            if (string.IsNullOrEmpty(path))
                return;

            // Each entry pairs the loaded V2 invoice model with its document id, so the file
            // export can report per document.
            var faktury = new List<(FakturaV2, int)>();
            var komunikaty = new List<DataFieldMessage>();

            foreach (var documentId in documentIds)
            {
                // A non-null message means the document failed validation: it is collected for the
                // summary, logged as a send-error history entry, and the document is left out of
                // the export.
                var komunikat = _ksefInvoiceExportValidationService.Value.ValidateDocument(documentId, documentBaseType);
                if (komunikat != null)
                {
                    komunikaty.Add(komunikat);
                    _ksefSendingHistoryService.Value.InsertIntoSendingHistory(DateTime.Now, documentId, KSeFSendingHistoryType.Send, KSeFSendingHistoryKind.Error, komunikat!.Severity, komunikat.Message);
                    continue;
                }

                // Only sell and purchase invoices are loaded. The first valid document of any
                // other type throws out of the method and no file is exported, though history
                // entries for earlier invalid documents are already written.
                switch (documentBaseType)
                {
                    case DocumentBaseTypeEnum.SellInvoice:
                        faktury.Add((_invoiceDataService.Value.GetByIdV2(documentId, InvoiceBoundEnumType.SellInvoice), documentId));
                        break;
                    case DocumentBaseTypeEnum.PurchaseInvoice:
                        faktury.Add((_invoiceDataService.Value.GetByIdV2(documentId, InvoiceBoundEnumType.PurchaseInvoice), documentId));
                        break;
                    default:
                        throw new NotSupportedException($"Document base type {documentBaseType} is not supported for KSeF export.");
                }
            }


            // Runs even when every document failed validation, with an empty list; its messages
            // are merged with the validation ones so a single dialog shows both.
            var komunikaty2 = _invoiceFileExportService.Value.ExportInvoices(faktury, path);
            komunikaty.AddRange(komunikaty2);

            // The summary dialog appears only when there is at least one message; an export with
            // no messages shows nothing.
            if (komunikaty.Any())
            {
                _validationInfoUIService.Value.Show(komunikaty, null, null, true, "Eksport dokumentów w formacie KSeF.");
            }
        }

        /// <summary>
        /// Exports invoices in KSeF format.
        /// </summary>
        /// <param name="documentIds">Collection of document IDs to export.</param>
        /// <param name="documentBaseType">The type of document to export.</param>
        public void ExportInvoicesV3(IEnumerable<int> documentIds, DocumentBaseTypeEnum documentBaseType)
        {
            // Same guards as ExportInvoices: no ids or no save path means nothing happens.
            if (documentIds is null || !documentIds.Any())
                return;

            string path = _ksefFileService.Value.GetSavePath();
            if (string.IsNullOrEmpty(path))
                return;

            // Collects finished XML text per document instead of invoice models; the V3 XML is
            // produced or taken from storage here, before the file export runs.
            var xmlWithDocumentIds = new List<(string, int)>();
            var validationMessages = new List<DataFieldMessage>();
            // With more than one id, the batch overload is used so that an 'apply to all' answer
            // from the update popup is kept in batchContext for the following documents. For ids
            // {5, 7, 9}, isBatchMode is true and one batchContext is shared by all three calls;
            // with a single id, each call gets a fresh context.
            var isBatchMode = documentIds.Count() > 1;
            object? batchContext = null;

            foreach (var documentId in documentIds)
            {
                var validationMessage = _ksefInvoiceExportValidationService.Value.ValidateDocument(documentId, documentBaseType);
                if (validationMessage is not null)
                {
                    validationMessages.Add(validationMessage);
                    _ksefSendingHistoryService.Value.InsertIntoSendingHistory(DateTime.Now, documentId, KSeFSendingHistoryType.Send, KSeFSendingHistoryKind.Error, validationMessage.Severity, validationMessage.Message);
                    continue;
                }

                // Failures while producing XML, including a user cancelling the update popup or an
                // unsupported document type, are caught per document, so the remaining documents
                // are still exported.
                try
                {
                    string? xmlContent = isBatchMode 
                        ? GetOrCreateInvoiceXmlV3ForExport(documentId, documentBaseType, ref batchContext)
                        : GetOrCreateInvoiceXmlV3ForExport(documentId, documentBaseType);
                    
                    // Null means that neither regeneration nor the stored copy yielded XML for
                    // this document; it is reported with a skip message and logged as a send-error
                    // history entry.
                    if (xmlContent is null)
                    {
                        var skippedMessage = new DataFieldMessage
                        {
                            Message = $"Dokument o identyfikatorze '{documentId}' został już przesłany do KSeF i został pominięty podczas eksportu",
                            Severity = MessageSeverity.Error,
                            XPath = "/"
                        };
                        validationMessages.Add(skippedMessage);
                        _ksefSendingHistoryService.Value.InsertIntoSendingHistory(DateTime.Now, documentId, KSeFSendingHistoryType.Send, KSeFSendingHistoryKind.Error, skippedMessage.Severity, skippedMessage.Message);
                        continue;
                    }
                    xmlWithDocumentIds.Add((xmlContent, documentId));
                }
                catch (Exception ex)
                {
                    // Unlike validation failures and skips, an exception here is only added to the
                    // dialog messages; this catch writes no sending-history entry.
                    validationMessages.Add(new DataFieldMessage
                    {
                        Message = $"Wystąpił błąd podczas generacji XML dla dokumentu o identyfikatorze '{documentId}': {ex.Message}",
                        Severity = MessageSeverity.Error,
                        XPath = "/"
                    });
                }
            }

            // Only documents that produced XML reach the file export; its messages join the
            // validation and generation messages in one dialog.
            var exportValidationMessages = _invoiceFileExportService.Value.ExportInvoicesV3(xmlWithDocumentIds, path);
            validationMessages.AddRange(exportValidationMessages);

            if (validationMessages.Any())
            {
                _validationInfoUIService.Value.Show(validationMessages, null, null, true, "Eksport dokumentów w formacie KSeF.");
            }
        }

        /// <summary>
        /// Imports invoices.
        /// </summary>
        public void ImportInvoices()
        {
            // The file service supplies the file paths; the import service reads them and returns
            // messages, which are shown in one dialog only if there are any.
            IEnumerable<string> paths = _ksefFileService.Value.GetFilesPath();
            var komunikaty = _invoiceFileImportService.Value.ImportInvoices(paths);
            if (komunikaty.Any())
            {
                _validationInfoUIService.Value.Show(komunikaty.ToList(), null, null, true, "Import w formacie KSeF");
            }
        }

        /// <summary>
        /// Creates invoice XML and saves it to Database, if document is a KSeF document and is not sent yet.
        /// </summary>
        public string? CreateAndSaveInvoiceXmlToDatabase(int documentId, DocumentBaseTypeEnum documentBaseType)
        {
            // Schema-V2 documents are skipped. alwaysOverrideXml regenerates and saves the XML
            // without comparing it to the stored copy, without asking and regardless of the
            // update-mode setting.
            if (!ShouldProcessWithSchemaV3(documentId))
                return null;

            return CreateAndSaveInvoiceXmlToDatabaseV3(documentId, documentBaseType, alwaysOverrideXml: true, isBatchMode: false, canCancelOperation: false);
        }

        public string? CreateInvoiceXmlForPrinting(int documentId, DocumentBaseTypeEnum documentBaseType)
        {
            // Unlike CreateAndSaveInvoiceXmlToDatabase, stored XML here is subject to the update
            // mode, so the result can be the protected stored copy; if the popup appears, it is
            // told that cancelling is not allowed.
            if (!ShouldProcessWithSchemaV3(documentId))
                return null;

            return CreateAndSaveInvoiceXmlToDatabaseV3(documentId, documentBaseType, alwaysOverrideXml: false, isBatchMode: false, canCancelOperation: false);
        }

        public string? GetOrCreateInvoiceXmlV3ForSubmission(int documentId, DocumentBaseTypeEnum documentBaseType)
        {
            // Starts as empty so that a V2 document, which skips generation, ends in the same null
            // return as an ineligible document.
            string? xmlContent = string.Empty;
            if (ShouldProcessWithSchemaV3(documentId))
                xmlContent = CreateAndSaveInvoiceXmlToDatabaseV3(documentId, documentBaseType, alwaysOverrideXml: false, isBatchMode: false, canCancelOperation: true);

            if (string.IsNullOrEmpty(xmlContent))
                return null;

            // The XML is returned as Base64 of its UTF-8 bytes; for example "<a/>" becomes
            // "PGEvPg==". Null is returned for V2 documents and whenever generation produced null
            // or empty text.
            var encodedBytes = Convert.ToBase64String(Encoding.UTF8.GetBytes(xmlContent));
            return encodedBytes;
        }

        /// <summary>
        /// Batch variant: batchContext carries the user's 'apply to all' choice from one document
        /// to the next, so callers must pass the same variable on every call in the loop.
        /// </summary>
        public string? GetOrCreateInvoiceXmlV3ForSubmission(int documentId, DocumentBaseTypeEnum documentBaseType, ref object? batchContext)
        {
            string? xmlContent = string.Empty;
            if (ShouldProcessWithSchemaV3(documentId))
                xmlContent = CreateAndSaveInvoiceXmlToDatabaseV3(documentId, documentBaseType, alwaysOverrideXml: false, isBatchMode: true, canCancelOperation: true, ref batchContext);

            if (string.IsNullOrEmpty(xmlContent))
                return null;

            var encodedBytes = Convert.ToBase64String(Encoding.UTF8.GetBytes(xmlContent));
            return encodedBytes;
        }

        public string? GetOrCreateInvoiceXmlV3ForExport(int documentId, DocumentBaseTypeEnum documentBaseType)
        {
            // Unlike the submission methods, this does not check the schema variant. When the
            // generator returns null, for example for an already sent document, the stored XML is
            // used instead, so sent documents can still be exported.
            return CreateAndSaveInvoiceXmlToDatabaseV3(documentId, documentBaseType, alwaysOverrideXml: false, isBatchMode: false, canCancelOperation: true)
                   ?? _ksefDocumentXmlRepository.Value.GetDocumentXml(documentId);
        }

        /// <summary>
        /// Batch counterpart of the method above; the shared batchContext lets one popup answer
        /// apply to later documents in the same export.
        /// </summary>
        public string? GetOrCreateInvoiceXmlV3ForExport(int documentId, DocumentBaseTypeEnum documentBaseType, ref object? batchContext)
        {
            return CreateAndSaveInvoiceXmlToDatabaseV3(documentId, documentBaseType, alwaysOverrideXml: false, isBatchMode: true, canCancelOperation: true, ref batchContext)
                   ?? _ksefDocumentXmlRepository.Value.GetDocumentXml(documentId);
        }

        private bool ShouldProcessWithSchemaV3(int documentId)
        {
            // Only an explicit V2 variant opts out; any other value returned for the document is
            // treated as V3.
            return _additionalSettingsRepository.Value.GetSchemaVariant(documentId) != KsefAPISchemaVariant.V2;
        }

        private string? CreateInvoiceXmlV3(FakturaV3 invoice, int documentId, DocumentBaseTypeEnum documentBaseType, KSefXmlGenerationExtensionsModeEnum xmlGenerationExtensionsMode)
        {
            try
            {
                var result = _ksefInvoiceConvertService.Value.ConvertToXML(invoice); // base invoice xml, which is always generated, if customization is not executed, this content is being returned to the caller

                // In mode None no customization runs, and the base XML is returned as is, even if
                // it is null or empty.
                if (xmlGenerationExtensionsMode == KSefXmlGenerationExtensionsModeEnum.None)
                    return result;

                // Once customization is enabled, an empty base XML throws; the catch below logs
                // this to history before rethrowing.
                if (String.IsNullOrEmpty(result))
                    throw new InvalidOperationException($"Konwersja faktury o ID: {documentId} do XML nie powiodła się.");

                string? customizedResult = null;

                // The audit entry is written before the customization runs, whether or not it ends
                // up changing anything.
                _ksefDocumentAudit.Value.Insert(documentId, "Uruchomiono kastomizacje generacji XML KSeF");

                // The customization receives the invoice object itself. When it reports success,
                // the same object is converted again, so any difference from the base XML comes
                // from changes it made to that object. A false result leaves customizedResult
                // null, and the base XML is returned.
                if ((bool)_customizationExecutionService.Value.Execute(CustomizationType.KSeFXmlGeneration, invoice, documentId, documentBaseType))
                {
                    customizedResult = _ksefInvoiceConvertService.Value.ConvertToXML(invoice); // customized invoice xml, which is returned to the caller
                }

                if (customizedResult is null)
                    return result;

                // Differences are written to the audit and logged as an information history entry
                // before the protected-area check, so they stay recorded even if that check then
                // throws.
                var differences = CompareInvoices(result, customizedResult);

                if (!string.IsNullOrEmpty(differences))
                {
                    _ksefDocumentAudit.Value.Insert(documentId, "Zmiana danych w kastomizacji: " + differences.Trim());
                    _ksefSendingHistoryService.Value.InsertIntoSendingHistory(DateTime.Now, documentId, KSeFSendingHistoryType.Send, KSeFSendingHistoryKind.Customization, MessageSeverity.Information, "Zmodyfikowano dane w kastomizacji");
                }

                // Only this mode enforces protected areas; any other mode except None returns the
                // customized XML without that check.
                if (xmlGenerationExtensionsMode == KSefXmlGenerationExtensionsModeEnum.ApplyProtectedChangesWarning)
                {
                    // Invoice XML might be modified by the customization, but identification data is protected and cannot be changed.
                    // If size modification is detected, validation error is raised, because it would be difficult to find the line that caused the error.
                    EnsureProtectedXmlAreasUnchanged(result, customizedResult);
                }

                return customizedResult;

            }
            catch (Exception e)
            {
                // Any failure, including a protected-area violation, is recorded as a
                // customization error in sending history and then rethrown to the caller.
                _ksefSendingHistoryService.Value.InsertIntoSendingHistory(DateTime.Now, documentId, KSeFSendingHistoryType.Send, KSeFSendingHistoryKind.Customization, MessageSeverity.Error, e.Message);
                throw;
            }
        }

        /// <summary>
        /// Loads the V3 invoice model, works out the seller identifier and the context NIP under
        /// which the document is sent, and reads the customization mode from additional settings
        /// before generating.
        /// </summary>
        private string? CreateInvoiceXmlV3(int documentId, DocumentBaseTypeEnum documentBaseType, out string? sellerNip, out string? contextNip)
        {
            FakturaV3? invoice;

            switch (documentBaseType)
            {
                case DocumentBaseTypeEnum.SellInvoice:
                    invoice = _invoiceDataService.Value.GetByIdV3(documentId, InvoiceBoundEnumType.SellInvoice);
                    // For a sell invoice, the seller's NIP serves as both the seller identifier
                    // and the context NIP.
                    sellerNip = contextNip = invoice.Sprzedawca.DaneIdentyfikacyjne.NIP;

                    break;
                case DocumentBaseTypeEnum.PurchaseInvoice:
                    invoice = _invoiceDataService.Value.GetByIdV3(documentId, InvoiceBoundEnumType.PurchaseInvoice);

                    // Use NIP from seller. If it is null, use NrVatUe or NrId. RodzajFaktur requires NIP or IDWew field from seller.
                    sellerNip = invoice.Sprzedawca.DaneIdentyfikacyjne.NIP ?? invoice.Sprzedawca.DaneIdentyfikacyjne.NrVatUe ?? invoice.Sprzedawca.DaneIdentyfikacyjne.NrId;
                    // For a purchase invoice, the context is the buyer's NIP, while the seller
                    // identifier falls back from NIP to NrVatUe to NrId; for example, a seller
                    // with no NIP but an NrVatUe gets that value as sellerNip.
                    contextNip = invoice.Nabywca.DaneIdentyfikacyjne.NIP;
                    break;
                default:
                    // Other document types throw; in ExportInvoicesV3 this surfaces as a
                    // per-document error message.
                    throw new NotSupportedException("Zapis do bazy wspierany tylko dla faktur sprzedaży i zakupu.");
            }

            if (invoice == null)
                throw new InvalidOperationException($"Błąd generowania faktury o ID: {documentId}.");

            // Both identifiers must be non-empty before generation starts, because the caller
            // saves them alongside the XML.
            if (string.IsNullOrEmpty(contextNip))
                throw new InvalidOperationException($"Nie można wysłać faktury o ID: {documentId} do KSeF – brak NIP podmiotu (contextNip), w którego imieniu wykonywane jest wysłanie dokumentu. Zweryfikuj numer NIP w danych firmy.");

            if (string.IsNullOrEmpty(sellerNip))
                throw new InvalidOperationException($"Zapis faktury ustrukturyzowanej o ID: {documentId} nie powiódł się – brak identyfikatora sprzedawcy. Uzupełnij numer NIP kontrahenta.");

            // The stored selector integer is cast directly to the mode enum, and the setting is
            // read again for every generated document.
            var xmlGenerationExtensionsMode = (KSefXmlGenerationExtensionsModeEnum)_additionalSettingsRepository.Value.GetBySettingType(KsefAdditionalSettingsEnum.KsefXmlGenerationExtensionsMode).SettingSelector;

            return CreateInvoiceXmlV3(invoice, documentId, documentBaseType, xmlGenerationExtensionsMode);
        }

        /// <summary>
        /// Single-document entry: a fresh null batchContext means the popup, if needed, is always
        /// shown, and its batch answer is discarded.
        /// </summary>
        private string? CreateAndSaveInvoiceXmlToDatabaseV3(int documentId, DocumentBaseTypeEnum documentBaseType, bool alwaysOverrideXml, bool isBatchMode, bool canCancelOperation)
        {
            object? batchContext = null;
            return CreateAndSaveInvoiceXmlToDatabaseV3(documentId, documentBaseType, alwaysOverrideXml, isBatchMode, canCancelOperation, ref batchContext);
        }

        private string? CreateAndSaveInvoiceXmlToDatabaseV3(int documentId, DocumentBaseTypeEnum documentBaseType, bool alwaysOverrideXml, bool isBatchMode, bool canCancelOperation, ref object? batchContext)
        {
            // batchContext is typed object so it can pass through the public ref parameters. It
            // holds either null, meaning no batch decision yet, or a boxed bool from an earlier
            // 'apply to all' answer, which 'as bool?' unboxes.
            var batchContextNullable = batchContext as bool?;

            var document = _ksefDocumentXmlRepository.Value.GetDocument(documentId);

            // Missing, non-KSeF and already sent documents are never regenerated or saved; null
            // tells callers to fall back or skip.
            if (document is null || !document.IsKsefDocument || document.IsKsefDocumentSent)
                return null;

            string? xmlContent;
            string? sellerNip;
            string? contextNip;

            // With no stored KSeF data there is nothing to compare, so the XML is generated and
            // saved directly, just as when the caller forces an override.
            if (alwaysOverrideXml || !document.HasKsefData)
            {
                xmlContent = CreateInvoiceXmlV3(documentId, documentBaseType, out sellerNip, out contextNip);
            }
            else
            {
                // Protected returns the stored XML without regenerating. AskBeforeUpdate asks the
                // user when the regenerated XML differs. Any other mode saves the differing XML
                // without asking.
                var xmlKsefUpdateMode = _workParametersRepository.Value.GetXmlKsefUpdateMode();

                var xmlContentFromDb = _ksefDocumentXmlRepository.Value.GetDocumentXml(documentId);

                if (xmlKsefUpdateMode is XmlKsefUpdateMode.Protected)
                    return xmlContentFromDb;

                xmlContent = CreateInvoiceXmlV3(documentId, documentBaseType, out sellerNip, out contextNip);

                // An empty diff means the regenerated XML matches the stored one apart from
                // DataWytworzeniaFa, so the stored copy is returned and nothing is saved or
                // audited.
                var compareResults = CompareInvoices(xmlContentFromDb, xmlContent);

                if (String.IsNullOrEmpty(compareResults))
                    return xmlContentFromDb;

                // The detected change is audited before the user is asked, so it stays logged even
                // if the update is declined.
                _ksefDocumentAudit.Value.Insert(documentId, "Wykryto zmianę w danych XML KSeF: " + compareResults.Trim());

                if (xmlKsefUpdateMode is XmlKsefUpdateMode.AskBeforeUpdate)
                {
                    // Without an earlier batch decision the popup is shown, and its batch answer,
                    // if any, is written back through the ref parameter. A stored answer of false
                    // returns the stored XML and true falls through to the save. For example,
                    // declining with 'apply to all' on the first of three documents stores false,
                    // and the next two keep their stored XML without asking.
                    if (!batchContextNullable.HasValue)
                    {
                        bool updateConfirmationStatus;
                        (updateConfirmationStatus, batchContextNullable) = ShouldUpdateKsefXml(documentId, compareResults, isBatchMode, canCancelOperation);
                        batchContext = batchContextNullable;

                        // Declining keeps the stored XML and audits that protection was accepted;
                        // later documents covered by a stored batch answer skip both the popup and
                        // this audit.
                        if (!updateConfirmationStatus)
                        {
                            _ksefDocumentAudit.Value.Insert(documentId, "Zaakceptowano ochronę XML KSeF");
                            return xmlContentFromDb;
                        }
                    }
                    else if (!batchContextNullable.Value)
                        return xmlContentFromDb;
                }
            }

            // Replaces the stored XML together with the seller and context NIPs computed during
            // generation; reached only when the new XML is to be kept.
            _ksefDocumentXmlRepository.Value.SaveDocumentXml(documentId, xmlContent, sellerNip, contextNip, 3);

            _ksefDocumentAudit.Value.Insert(documentId, "Zmodyfikowano XML KSeF");
            return xmlContent;
        }

        /// <summary>
        /// Leaf elements give their text. Containers give every leaf descendant at any depth as
        /// Name=Value, joined by ', '. For example,
        /// &lt;Adres&gt;&lt;KodKraju&gt;PL&lt;/KodKraju&gt;&lt;AdresL1&gt;X&lt;/AdresL1&gt;&lt;/Adres&gt;
        /// yields 'KodKraju=PL, AdresL1=X'.
        /// </summary>
        private string GetElementValue(XElement xElement)
        {
            if (!xElement.HasElements)
            {
                return xElement.Value;
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                foreach (var x in xElement.Descendants())
                {
                    if (!x.HasElements)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(", ");
                        }
                        sb.Append(x.Name.LocalName + "=" + x.Value);
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Recursively appends one readable line per difference between two matched elements; a
        /// null on one side means the element exists only on the other side. Only names, structure
        /// and text are compared, not attributes.
        /// </summary>
        private void CompareInvoices(StringBuilder sb, XElement? xElement1, XElement? xElement2)
        {
            if (xElement1 == null)
            {
                sb.AppendLine($"Dodanie elementu '{xElement2.GetXPath()}' z wartością '{GetElementValue(xElement2)}'.");
                return;
            }

            if (xElement2 == null)
            {
                sb.AppendLine($"Usunięcie elementu '{xElement1.GetXPath()}' z wartością '{GetElementValue(xElement1)}'.");
                return;
            }

            // A renamed element is reported once, and its children are not compared.
            if (xElement1.Name != xElement2.Name)
            {
                sb.AppendLine($"Zmiana elementu '{xElement1.GetXPath()}' na element '{xElement2.GetXPath()}'.");
                return;
            }

            // When one side is a leaf and the other a container, the mismatch is reported as
            // removal of the old container or addition of the new one, without descending further.
            if (xElement1.HasElements != xElement2.HasElements)
            {
                if (xElement1.HasElements)
                {
                    sb.AppendLine($"Usunięcie elementu '{xElement1.GetXPath()}' z wartością '{GetElementValue(xElement1)}'.");
                }
                else
                {
                    sb.AppendLine($"Dodanie elementu '{xElement2.GetXPath()}' z wartością '{GetElementValue(xElement2)}'.");
                }

                return;
            }

            // Leaf values are compared as plain strings, so '100.00' and '100.0' count as a
            // change.
            if (!xElement1.HasElements)
            {
                if (xElement1.Value != xElement2.Value)
                {
                    if (xElement1.Name.LocalName != "DataWytworzeniaFa") // podmienia się identycznie w obu wariantach XML (weryfikowany i porównywany)
                    {
                        sb.AppendLine($"Zmiana wartości elementu {xElement1.GetXPath()} z '{xElement1.Value}' na '{xElement2.Value}'.");
                    }
                    return;
                }
            }
            else
            {
                // Children are grouped by name and matched by position within each name, so
                // reordering differently named siblings is not a change. With three FaWiersz
                // elements before and two after, the first two pairs are compared and the third is
                // reported as removed.
                foreach (XName xName in xElement1.Elements().Select(x => x.Name).Union(xElement2.Elements().Select(x => x.Name)).Distinct().ToList())
                {
                    var xElements1 = xElement1.Elements(xName).ToArray();
                    var xElements2 = xElement2.Elements(xName).ToArray();

                    for (int i = 0, count = Math.Max(xElements1.Count(), xElements2.Count()); i < count; i++)
                    {
                        CompareInvoices(sb, i < xElements1.Count() ? xElements1[i] : null, i < xElements2.Count() ? xElements2[i] : null);
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty string when no difference is found, which callers treat as equal. Both
        /// strings must be parsable XML, otherwise XDocument.Parse throws.
        /// </summary>
        private string CompareInvoices(string xml1, string xml2)
        {
            StringBuilder sb = new StringBuilder();

            var x1 = XDocument.Parse(xml1);
            var x2 = XDocument.Parse(xml2);

            CompareInvoices(sb, x1.Root!, x2.Root);

            return sb.ToString();
        }

        /// <summary>
        /// Checks whether the mandatory (protected) XML areas remain unchanged between two KSeF XML documents.
        /// Protected areas include: Podmiot1/2 NIP, wiersze netto, VAT, procedures.
        /// Throws <see cref="InvalidOperationException"/> if any protected area has been modified.
        /// </summary>
        private static void EnsureProtectedXmlAreasUnchanged(string xml1, string xml2)
        {
            // Both documents are parsed once and then checked area by area; the first differing
            // area throws, and later areas are not checked.
            var x1 = XDocument.Parse(xml1);
            var x2 = XDocument.Parse(xml2);

            // Paths are slash-separated local names starting at a Faktura element. The FaWiersz
            // entries carry a collection name, which the error message uses when the number of
            // invoice lines differs.
            var protectedAreas = new List<ProtectedArea>
            {
                new ProtectedArea("Faktura/Podmiot1/DaneIdentyfikacyjne/NIP", "Podmiot1 - NIP"),
                new ProtectedArea("Faktura/Podmiot2/DaneIdentyfikacyjne/NIP", "Podmiot2 - NIP"),
                new ProtectedArea("Faktura/Fa/P_13_1", "Wartość netto (stawka podstawowa)"),
                new ProtectedArea("Faktura/Fa/P_13_2", "Wartość netto (stawka obniżona pierwsza)"),
                new ProtectedArea("Faktura/Fa/P_13_3", "Wartość netto (stawka obniżona druga)"),
                new ProtectedArea("Faktura/Fa/P_13_4", "Wartość netto (ryczałt)"),
                new ProtectedArea("Faktura/Fa/P_13_5", "Wartość netto (procedura szczególna)"),
                new ProtectedArea("Faktura/Fa/P_13_6_1", "Wartość (stawka 0%)"),
                new ProtectedArea("Faktura/Fa/P_13_6_2", "Wartość (stawka 0%)"),
                new ProtectedArea("Faktura/Fa/P_13_6_3", "Wartość (stawka 0%)"),
                new ProtectedArea("Faktura/Fa/P_13_7", "Wartość (zwolniona od podatku)"),
                new ProtectedArea("Faktura/Fa/P_13_8", "Wartość (dostawa towarów oraz świadczenie usług poza terytorium kraju)"),
                new ProtectedArea("Faktura/Fa/P_13_9", "Wartość (świadczenie usług dla zaliczek)"),
                new ProtectedArea("Faktura/Fa/P_13_10", "Wartość (procedura odwrotnego obciążenia)"),
                new ProtectedArea("Faktura/Fa/P_13_11", "Wartość (procedura marży)"),
                new ProtectedArea("Faktura/Fa/P_14_1", "Kwota VAT (stawka podstawowa)"),
                new ProtectedArea("Faktura/Fa/P_14_1W", "Kwota VAT (stawka podstawowa)"),
                new ProtectedArea("Faktura/Fa/P_14_2", "Kwota VAT (stawka obniżona pierwsza)"),
                new ProtectedArea("Faktura/Fa/P_14_2W", "Kwota VAT (stawka obniżona pierwsza)"),
                new ProtectedArea("Faktura/Fa/P_14_3", "Kwota VAT (stawka obniżona druga)"),
                new ProtectedArea("Faktura/Fa/P_14_3W", "Kwota VAT (stawka obniżona druga)"),
                new ProtectedArea("Faktura/Fa/P_14_4", "Kwota VAT (ryczałt)"),
                new ProtectedArea("Faktura/Fa/P_14_4W", "Kwota VAT (ryczałt)"),
                new ProtectedArea("Faktura/Fa/P_14_5", "Kwota VAT (procedura szczególna)"),
                new ProtectedArea("Faktura/Fa/P_15", "Kwota należności ogółem"),
                new ProtectedArea("Faktura/Fa/FaWiersz/P_11", "Wartość netto pozycji", "Wiersz faktury"),
                new ProtectedArea("Faktura/Fa/FaWiersz/P_11A", "Wartość brutto pozycji", "Wiersz faktury"),
                new ProtectedArea("Faktura/Fa/FaWiersz/P_11Vat", "Kwota VAT", "Wiersz faktury"),
                new ProtectedArea("Faktura/Fa/FaWiersz/P_12", "Stawka VAT (%)", "Wiersz faktury"),
            };

            foreach (var protectedArea in protectedAreas)
            {
                EnsureXPathValuesUnchanged(x1, x2, protectedArea);
            }
        }

        /// <summary>
        /// Compares element values for a specific XPath between two XML documents.
        /// </summary>
        private static void EnsureXPathValuesUnchanged(XDocument xml1, XDocument xml2, ProtectedArea protectedArea)
        {
            // Build XPath expression — use local-name() for matching, so the default namespace is ignored
            string xpathExpr = "/";
            foreach (var segment in protectedArea.XPath.Split('/'))
            {
                xpathExpr += "/*[local-name()='" + segment + "']";
            }
            var elements1 = xml1.XPathSelectElements(xpathExpr).ToList();
            var elements2 = xml2.XPathSelectElements(xpathExpr).ToList();

            // An area missing from both documents passes. It fails if it is present in only one,
            // or occurs a different number of times, as with added or removed invoice lines.
            if (elements1.Count != elements2.Count)
            {
                throw new InvalidOperationException($"Blokada modyfikacji danych KSeF: zmodyfikowano liczbę elementów '{protectedArea.CollectionName}' (z {elements1.Count} na {elements2.Count}).");
            }

            // Elements are paired in document order, so the n-th line of the base XML is checked
            // against the n-th line of the customized one. Values are trimmed and compared
            // ordinally, so ' 23 ' equals '23' but '23' does not equal '23.00'.
            for (int i = 0; i < elements1.Count; i++)
            {
                var val1 = Normalize(elements1[i].Value);
                var val2 = Normalize(elements2[i].Value);

                if (!string.Equals(val1, val2, StringComparison.Ordinal))
                {
                    throw new InvalidOperationException($"Blokada modyfikacji danych KSeF: zmodyfikowano wartość elementu '{protectedArea.FieldName}' (z '{val1}' na '{val2}').");
                }
            }
        }

        private static string Normalize(string? value)
        {
            // Null becomes empty, so the trimmed values can always be compared.
            return value?.Trim() ?? string.Empty;
        }

        /// <summary>
        /// Immutable description of one protected path, with the labels used in error messages.
        /// </summary>
        private class ProtectedArea
        {
            public string XPath { get; }
            public string FieldName { get; }
            public string? CollectionName { get; }

            public ProtectedArea(string xPath, string fieldName, string? collectionName = null)
            {
                XPath = xPath;
                FieldName = fieldName;
                CollectionName = collectionName;
            }
        }

        /// <summary>
        /// Builds the handlers for the confirmation popup's two operations, both bound to the
        /// KsefInvoiceUpdateConfirmation data path: one toggles the details section, and the other
        /// copies the change list to the clipboard.
        /// </summary>
        private IDataOperationsService GetDataOperationsService()
        {
            var dataXPath = PrilaDex.Common.Metadata.API.Extensions.XPathExtensions.JoinWithRoot("KsefInvoiceUpdateConfirmation");

            var showDetailsOperation = new DataOperation(dataXPath, "ShowDetails");
            Func<ExecuteOperationArgs, OperationResult> showDetailsDelegate = (args) =>
            {
                // The DTO is rebuilt from the popup's current data on each call, and the toggled
                // value is returned through GetResult so the popup sees the new state.
                var dto = _metadataDTOFactory.Value.Create<KsefInvoiceUpdateConfirmation>(args, dontCreateNestedPropertyValues: true);

                dto.IsDetailsVisible.Value = !dto.IsDetailsVisible.Value;

                return _metadataDTOFactory.Value.GetResult(dto, args);
            };


            var copyToClipboardOperation = new DataOperation(dataXPath, "CopyToClipboard");
            Func<ExecuteOperationArgs, OperationResult> copyToClipboardDelegate = (args) =>
            {
                var dto = _metadataDTOFactory.Value.Create<KsefInvoiceUpdateConfirmation>(args, dontCreateNestedPropertyValues: true);

                StringBuilder sb = new StringBuilder();

                sb.AppendLine("Szczegóły zmian:");
                sb.AppendLine(dto.Details.Value);

                // System.Windows.Clipboard is the WPF clipboard; the copied text is the heading
                // line followed by the diff shown in the popup.
                System.Windows.Clipboard.SetText(sb.ToString());

                return new OperationResult(args);
            };

            var dataOperations = new Dictionary<DataOperation, Func<ExecuteOperationArgs, OperationResult>>
                {
                    { showDetailsOperation, showDetailsDelegate },
                    { copyToClipboardOperation, copyToClipboardDelegate }
                };

            return new PrilaDex.Common.Metadata.API.Services.DelegatesToDataOperationsService(dataOperations);
        }

        /// <summary>
        /// Shows the update confirmation for one document and returns whether to update. In batch
        /// mode, when 'apply to all' is ticked, the same answer is also returned as the batch
        /// decision; otherwise the second value is null.
        /// </summary>
        private (bool, bool?) ShouldUpdateKsefXml(int documentId, string compareResults, bool isBatchMode, bool canCancelOperation)
        {
            var documentNumber = _ksefDocumentXmlRepository.Value.GetDocumentNumber(documentId);
            var dataXPath = PrilaDex.Common.Metadata.API.Extensions.XPathExtensions.JoinWithRoot("KsefInvoiceUpdateConfirmation");

            // The DTO carries the diff text and tells the popup whether the batch and cancel
            // options apply.
            KsefInvoiceUpdateConfirmation dto = _metadataDTOFactory.Value.Create<KsefInvoiceUpdateConfirmation>(dataXPath, true);
            dto.Details.Value = compareResults;
            dto.IsBatchMode.Value = isBatchMode;
            dto.CanCancelOperation.Value = canCancelOperation;

            var presentationArgs = new PopupServicePresentationArgs()
            {
                Title = $"Aktualizacja faktury ustrukturyzowanej '{documentNumber}'",
                LayoutType = global::PrilaDex.App.Interfaces.Enums.WindowLayoutType.Document,
                Width = 600,
                Height = 130,
                Topmost = true
            };

            // The popup is shown through the WPF application dispatcher, so it runs on the UI
            // thread and this call blocks until the user closes it.
            PopupServiceResult result = System.Windows.Application.Current.Dispatcher.Invoke(
                new Func<PopupServiceResult>(() => {
                    return _popupUIService.Value.Show(dataXPath, PossibleResults.YesNo, presentationArgs, dto.Xml, GetDataOperationsService());
                }));

            // Cancel aborts by throwing. Export callers turn it into a per-document error, and
            // because no batch decision is stored, the next document asks again.
            if (result.OperationResult == PrilaDex.Common.Interfaces.MessageResult.Cancel)
                throw new Exception("Operacja aktualizacji faktury ustrukturyzowanej została przerwana przez użytkownika.");

            // The returned data is read back into a DTO to learn whether the 'apply to all' option
            // was set.
            dto = _metadataDTOFactory.Value.CreateFromData<KsefInvoiceUpdateConfirmation>(result.ResultData);
            var isUpdateConfirmed = result.OperationResult == PrilaDex.Common.Interfaces.MessageResult.Yes;

            bool? batchContext = null;
            // Outside batch mode the option is ignored, so a single-document call never records a
            // decision.
            if (isBatchMode && dto.ApplyToAllInvoicesInBatch.Value)
            {
                batchContext = isUpdateConfirmed;
            }

            return (isUpdateConfirmed, batchContext);
        }
    }
}
