using System;
using PrilaDex.Documents;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// Umowa (zgoda) na przesyłanie faktur elektronicznych z kontrahentem: okres, kierunek, źródło, odbiorca i treść do podpisu.
    /// </summary>
    public interface ISendingInvoicesAgreement : ISignableDocument
    {
        DateTime? ValidFromDate { get; set; }
        DateTime? ValidToDate { get; set; }
        IIdentifier AgreementDirectionId { get; set; }
        IIdentifier AgreementSourceId { get; set; }
        IDocumentSubject Recipient { get; set; }
        string RecipientEmail { get; set; }
        string ConcludePlace { get; set; }
        bool IsActive { get; set; }
        bool IsObjection { get; set; }
        bool IsConfirmed { get; set; }
        bool IsSent { get; set; }
    }
}
