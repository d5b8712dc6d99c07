using System;
using System.Collections.Generic;
using Symfonia.PL.Common.eArchive.API.FileHub.Model;
using Symfonia.PL.Common.eArchive.DTO;

namespace Symfonia.PL.Common.eArchive.API.Interfaces
{
    /// <summary>
    /// Stand-in for the vendor's file hub client that reads a document's attachments for sending (the file
    /// hub is not configured here): each request says so.
    /// </summary>
    public class LorvomexCloudFileHubAtachmentService : ILorvomexCloudFileHubAtachmentService
    {
        public IList<IAttachmentDTO> GetFileHubAttachmentsFromTable(FileHubInvoiceSendAttachmentsDTO invoiceAttachments) =>
            throw new InvalidOperationException("FileHub nie jest tu skonfigurowany: załączników dokumentu '" + invoiceAttachments?.InvoiceNumber + "' nie przygotowano do wysyłki.");
    }
}
