using System;
using System.Collections.Generic;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.FA3;

namespace Symfonia.PL.Common.eArchive.API.DTO
{
    /// <summary>One invoice read from KSeF for import, with its identifiers and KSeF state.</summary>
    public class KsefInvoice
    {
        public Guid InternalId { get; set; }
        public FakturaV3 invoiceV3 { get; set; }
        public Guid eArchiveId { get; set; }
        public string KsefNumber { get; set; }
        public object KSeFStatus { get; set; }
        public DateTime? KSeFDate { get; set; }
    }

    /// <summary>The invoices of one import from KSeF.</summary>
    public class KsefInvoices
    {
        public List<KsefInvoice> ksefInvoices { get; set; } = new List<KsefInvoice>();
    }

    /// <summary>The arguments of sending a document's attachments to the file hub with a notification e-mail.</summary>
    public class FileHubAttachmentsWithEmailNotificationOperationArgs
    {
        public FileHubAttachmentsWithEmailNotificationOperationArgs(int documentId, string documentCode, FileHubInvoiceSendAttachmentsDTO invoiceAttachments)
        {
            DocumentId = documentId;
            DocumentCode = documentCode;
            InvoiceAttachments = invoiceAttachments;
        }

        public int DocumentId { get; }
        public string DocumentCode { get; }
        public FileHubInvoiceSendAttachmentsDTO InvoiceAttachments { get; }
    }
}
