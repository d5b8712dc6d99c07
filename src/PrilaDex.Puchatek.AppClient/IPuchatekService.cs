using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using PrilaDex.Puchatek.AppClient.Archives;
using PrilaDex.Puchatek.AppClient.Groups;
using PrilaDex.Puchatek.Core;

namespace PrilaDex.Puchatek.AppClient
{
    /// <summary>
    /// Client of the document exchange portal: account and connection, contractors and their agreements,
    /// sending and receiving documents, the black list; long calls run on the client's background worker.
    /// </summary>
    public interface IPuchatekService
    {
        event EventHandler ProxyAuthenticationRequired;
        event EventHandler<AsyncCompletedEventArgs<List<ContractorResponse>>> CheckContractorsAsyncCompleted;
        event ProgressChangedEventHandler DownloadDocumentProgressChanged;
        event EventHandler<AsyncCompletedEventArgs> DownloadDocumentAsyncCompleted;
        event ProgressChangedEventHandler UploadDocumentProgressChanged;
        event EventHandler<AsyncCompletedEventArgs<DocumentMetadata>> UploadDocumentAsyncCompleted;
        event EventHandler<BackgroundErrorEventArgs> BackgroundError;
        event EventHandler<DocumentHistoryChangedEventArgs> DocumentHistoryChanged;

        NetworkCredential Credentials { get; }
        /// <summary>Values sent with each request (as X-Param-* headers) while they are set.</summary>
        IDictionary<string, object> Parameters { get; }
        bool IsBackgroundWorkerActive { get; }
        void StartBackgroundWorker();
        void StopBackgroundWorker();

        void SetApiKey(string apiKey);
        void SetAuthenticationCredentials(string userName, string password);
        void SetProxyCredentials(NetworkCredential proxyCredential);
        IOperationResult CheckConnection(bool withCredentials);
        string GetRegistrationURL(IContractorData contractor);
        bool CanSendDocumentToExternalUser();
        IOperationResult<UserPrivilege> GetUserPrivilegesForForte();
        IOperationResult<List<PaymentPackage>> GetPaymentPackages();

        IOperationResult<ContractorResponse> CheckContractor(ContractorRequest request);
        IOperationResult<ContractorResponse> CheckContractor(string nip);
        IOperationResult<ContractorResponse> CheckIndividualContractor(ContractorRequest request);
        void CheckContractorsAsync(List<ContractorRequest> requests);
        IOperationResult SendInvitations(List<string> emails);
        IOperationResult SendPasswordRecoveryLink(string email);
        IOperationResult DeclineContract(DateTime date);

        IOperationResult<List<DocumentMetadata>> GetAvailableDocuments(bool includeDownloaded);
        IOperationResult<List<DocumentMetadata>> GetArchivedDocuments(DateTime dateFrom, DateTime dateTo, Guid? senderUUID, Guid recipientUUID);
        IOperationResult<DocumentMetadata> GetDocument(Guid documentUUID);
        void DownloadDocumentAsync(Guid documentUUID, Stream outputStream, object userState);
        WaitHandle UploadDocumentAsync(Guid recipientUUID, string documentName, string note, Stream content, int size, object userState);
        WaitHandle UploadDocumentAsync(string recipientEmail, string recipientName, string documentName, string note, Stream content, int size, object userState);
        WaitHandle UploadDocumentAsync(string recipientEmail, string recipientNIP, string recipientName, string documentName, string note, Stream content, int size, object userState);
        IOperationResult AcceptDocument(Guid documentUUID);
        IOperationResult RejectDocument(Guid documentUUID, string reason);
        IOperationResult CancelDocument(Guid documentUUID);
        IOperationResult ArchiveDocument(Guid documentUUID);
        IOperationResult ConfirmSuccessfulDocumentDownload(Guid documentUUID);

        IOperationResult<List<BlackListItem>> GetBlacklist();
        IOperationResult AddToBlacklist(Guid contractorUUID);
        IOperationResult RemoveFromBlacklist(Guid contractorUUID);

        /// <summary>The archived files with a label of the request's text; throws when the portal refuses.</summary>
        ArchiveResponse GetArchiveItems(ArchiveRequest request);
        /// <summary>Removes an archived file; false when the portal refuses.</summary>
        bool DeleteFile(Guid archiveUUID);
        /// <summary>The content of an archived file; throws when the portal refuses.</summary>
        byte[] GetFileContent(Guid archiveUUID);
        IOperationResult UploadFileToArchive(PutArchiveRequest request);
        /// <summary>Puts these labels in place of the labels of the archived files; false when the portal refuses.</summary>
        bool UpdateLabels(List<Guid> archiveUUIDs, List<string> labels);
        /// <summary>The groups of the account; throws when the portal refuses.</summary>
        List<GroupResponse> GetAllGroupsForContractor();
        /// <summary>The logged-on user; throws when the portal refuses.</summary>
        LoginInfo GetLoginInfo();
        /// <summary>Creates a group of the account; false when the portal refuses.</summary>
        bool CreateGroup(GroupRequest request);
    }
}
