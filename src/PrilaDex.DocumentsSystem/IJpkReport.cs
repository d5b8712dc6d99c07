using System;
using PrilaDex.Documents;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.JPK.ApplicationLayer.Domain;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// JPK report document: its file and metadata files on disk, the gateway and authorization it is
    /// sent with, and its sending state (sending, sent, rejected, confirmed), gateway error and
    /// e-Declarations data.
    /// </summary>
    public interface IJpkReport : IDocument
    {
        string HyperLink { get; set; }
        string MetadataHyperLink { get; set; }
        string SignedMetadataHyperLink { get; set; }
        GateType GateType { get; set; }
        string Authorization { get; set; }
        JpkSubmittingPurpose SubmittingPurpose { get; set; }
        string ReferenceNumber { get; set; }
        bool IsGeneratingMetadata { get; set; }
        bool IsSending { get; set; }
        bool IsSent { get; set; }
        bool IsUnsend { get; set; }
        bool IsRejected { get; set; }
        bool IsConfirmed { get; set; }
        string RejectReason { get; set; }
        int ErrorCode { get; set; }
        string ErrorDescription { get; set; }
        IIdentifier InternalStateId { get; set; }
        IIdentifier SentById { get; set; }
        DateTime? CreatedDate { get; set; }
        DateTime? SentDate { get; set; }
        DateTime? LastTrySentDate { get; set; }
        DateTime? ConfirmationDate { get; set; }
        Guid? EDeclarationGuid { get; set; }
        DateTime? EDeclarationSentDate { get; set; }
        DateTime? EDeclarationIsSendingDateLastTry { get; set; }
        DateTime? EDeclarationIsGettingStatusesDateLastTry { get; set; }
        /// <summary>The state the e-Declarations service last gave (its Polish name).</summary>
        string EDeclarationState { get; set; }
    }
}
