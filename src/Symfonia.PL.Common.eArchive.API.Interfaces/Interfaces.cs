using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Symfonia.PL.Common.eArchive.API.FileHub.Model;
using PrilaDex.Common.Metadata.API.DTO;
using Symfonia.PL.Common.eArchive.DTO;

namespace Symfonia.PL.Common.eArchive.API.Interfaces
{
    /// <summary>The history of sending a document to KSeF and to the file hub.</summary>
    public interface IKsefSendingHistoryService
    {
        void InsertIntoSendingHistory(DateTime timestamp, int documentId, KSeFSendingHistoryType type, KSeFSendingHistoryKind kind,
            MessageSeverity severity, string description);

        bool IsSendingHistoryContainsSuccessfulSendOfAttachmentForFileHub(int documentId, string fileName);

        bool IsSendingHistoryContainsSuccessfulSendOfFileHubShare(int documentId);
    }

    /// <summary>
    /// Runs a named operation of the e-archive service (KSeF, the file hub, the SoD cloud) with its
    /// arguments; the service is an outside one, handed in by the host.
    /// </summary>
    public interface IeArchiveOperationService
    {
        Task<TResult[]> ExecuteOperationAsync<TResult, TArgs>(string operationName, TArgs args);
    }

    /// <summary>What a document may still undergo in its KSeF state.</summary>
    public interface IKsefStatusVerification
    {
        bool IsDocumentIsSend(KSeFInvoiceState state);

        bool IsFinalStatus(KSeFInvoiceState state);

        bool IsAllowedToEditDocument(KSeFInvoiceState state);

        bool IsAllowedToEditExportedDocument(KSeFInvoiceState state);

        bool IsAllowedToCorrectDocument(KSeFInvoiceState state);
    }

    /// <summary>Writes an FA(3) invoice as the XML that KSeF takes.</summary>
    public interface IKsefInvoiceConvertService
    {
        string ConvertToXML(Symfonia.PL.Common.eArchive.DTO.FA3.FakturaV3 invoice);
    }

    /// <summary>Saves invoices as KSeF XML files in a folder, each with the document it comes from; answers what went wrong.</summary>
    public interface IInvoiceFileExportService
    {
        IEnumerable<DataFieldMessage> ExportInvoices(List<(FakturaV2, int)> invoices, string path);

        IEnumerable<DataFieldMessage> ExportInvoicesV3(List<(string, int)> xmlWithDocumentIds, string path);
    }

    /// <summary>Reads invoices from KSeF XML files into the program; answers what went wrong.</summary>
    public interface IInvoiceFileImportService
    {
        IEnumerable<DataFieldMessage> ImportInvoices(IEnumerable<string> paths);
    }

    /// <summary>The KSeF settings of the cloud: from when invoices are sent in the FA(3) structure.</summary>
    public interface ILorvomexCloudKSefSettingsService
    {
        DateTime? GetKsefFA3StartDate();
    }

    /// <summary>Checks what the user typed for the file hub.</summary>
    public interface ILorvomexCloudFileHubUserInputHelperService
    {
        bool IsEmailAddressValid(string email);
    }

    /// <summary>Reads the attachments of a document that are to go to the file hub.</summary>
    public interface ILorvomexCloudFileHubAtachmentService
    {
        IList<IAttachmentDTO> GetFileHubAttachmentsFromTable(FileHubInvoiceSendAttachmentsDTO invoiceAttachments);
    }

    /// <summary>The file hub's settings for attachments: which files it accepts.</summary>
    public interface ILorvomexCloudAttachmentFileHubSettingsService
    {
        Task<bool> IsSupportedAttachmentFileAsync(string fileName, int documentId);
    }

    /// <summary>The document cloud (SoD): where a sent document can be viewed.</summary>
    public interface ISodCloudService
    {
        Task<string> GetDocumentUrlByGuidAsync(Guid documentGuid);
    }
}

namespace Symfonia.PL.Common.eArchive.API.DTO
{
    /// <summary>The result of an operation of the e-archive service: its data, of the operation's type.</summary>
    public class ExecuteOperationResult
    {
        public object ResultData { get; set; }
    }
}

namespace Symfonia.PL.Common.eArchive.API.Interfaces
{
    /// <summary>The file hub's sending settings of a document and the end of its links' validity.</summary>
    public interface IFileHubGetSettingsService
    {
        FileHubSendingSettingsDTO GetFileHubSettingsForDocument(int documentId, string documentCode);

        DateTime? GetExpirationLinkDate(int? linkExpirationDays);
    }

    /// <summary>The KSeF invoice built from a trade document of the given side, in the FA(2) or FA(3) structure.</summary>
    public interface IInvoiceDataService
    {
        FakturaV2 GetByIdV2(int id, InvoiceBoundEnumType invoiceBoundType);

        Symfonia.PL.Common.eArchive.DTO.FA3.FakturaV3 GetByIdV3(int id, InvoiceBoundEnumType invoiceBoundType);
    }

    /// <summary>The debt-collection state of sales documents, found by the document's guid given as text.</summary>
    public interface IVindicationDocumentService
    {
        void UpdateDocumentsStatusByDocumentGuid(string documentGuid, string status);

        void UpdateDocumentsStatusByDocumentGuid(string documentGuid, string status, string rejectionReason, DateTime SentData);

        string GetDocumentStatus(string documentGuid);
    }

    /// <summary>
    /// Keeps a document's KSeF state as the e-archive service answers it (handed in by the host, like
    /// IeArchiveOperationService).
    /// </summary>
    public interface IInvoiceStatusService
    {
        void ClearKsefData(int documentId, Guid eArchiveId);

        void SetInvoiceStatus(int documentId, Guid eArchiveId, DateTime? ksefDate, string ksefNumber, KSeFInvoiceState state);
    }
}
