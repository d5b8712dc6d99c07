using System;
using System.Collections.Generic;

namespace Symfonia.PL.Common.eArchive.API.FileHub.Model
{
    /// <summary>An attachment of a document as stored in the program, to be sent to the file hub.</summary>
    public class FileHubDbAttachment
    {
        public int Id { get; set; }
        public string FileName { get; set; }
        public bool IsPublic { get; set; }
        public bool IsBinaryFileType { get; set; }
    }

    /// <summary>The e-mail that notifies the recipients of a document's attachments in the file hub.</summary>
    public class FileHubNotificationEmail
    {
        public List<string> EmailAddresses { get; set; } = new List<string>();
        public bool IncludePdf { get; set; }
        public bool IncludeXml { get; set; }
        public bool SaveUrlLink { get; set; }
        public DateTime? ExpirationLinkDate { get; set; }
        public string EmailMessage { get; set; }
        public bool IsProtected { get; set; }
        public bool UseAlsoMainEmailAddress { get; set; }
        public string ShareName { get; set; }
    }

    /// <summary>The answer of the file hub to one request: a result or an error.</summary>
    public class FileHubResponse<T>
    {
        private readonly T _result;

        public FileHubResponse(T result) { _result = result; }

        public FileHubResponse(string error) { ErrorMessage = error; }

        public string ErrorMessage { get; }

        public bool IsError() => ErrorMessage != null;

        public T Result() => _result;
    }

    /// <summary>An attachment the file hub took.</summary>
    public class FileHubAddedAttachment
    {
        public string FileName { get; set; }
    }

    /// <summary>The answers to sending a document's attachments and the notification e-mail.</summary>
    public class AddAttachmentsWithEmailNotificationDTO
    {
        public List<FileHubResponse<FileHubAddedAttachment>> AddAttachmentResponseList { get; set; } = new List<FileHubResponse<FileHubAddedAttachment>>();
        public FileHubResponse<bool> SendEmailNotification { get; set; }
    }
}

namespace Symfonia.PL.Common.eArchive.API.FileHub.Model
{
    /// <summary>An attachment read from the document's attachment table for the file hub; it holds the file's
    /// content until disposed.</summary>
    public interface IAttachmentDTO : IDisposable
    {
        string FileName { get; }
    }
}
