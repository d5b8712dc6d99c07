using System;
using PrilaDex.Documents;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// Deklaracja podatkowa z obsługą wysyłki elektronicznej: stan (podpisana, wysłana, potwierdzona, odrzucona),
    /// błąd bramki, treść oryginalna, UPO i dane wysyłki do e-Deklaracji.
    /// </summary>
    public interface ITaxDeclaration2 : ITaxDeclaration, IUpoConfirmable
    {
        bool IsValid { get; }
        bool IsSigned { get; }
        int ErrorCode { get; set; }
        string ErrorDescription { get; set; }
        IIdentifier InternalStateId { get; set; }
        Guid? EDeclarationGuid { get; set; }
        DateTime? EDeclarationSentDate { get; set; }
        DateTime? EDeclarationIsSendingDateLastTry { get; set; }
        DateTime? EDeclarationIsGettingStatusesDateLastTry { get; set; }
        /// <summary>The state the e-Declarations service last gave (its Polish name).</summary>
        string EDeclarationState { get; set; }
        /// <summary>The certificate the declaration was signed with (read from its signature); null when none.</summary>
        System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate { get; }
        /// <summary>The authorization data the declaration was sent with instead of a signature; null when none.</summary>
        PrilaDex.ElectronicTaxDeclarations.AuthorizationData AuthorizationData { get; }
    }
}
