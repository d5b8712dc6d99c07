using System;
using Symfonia.Common.Defs.DAL;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Interfejs dostępu do danych przechowywanych w umowie.
    /// </summary>
    public interface IAgreementInfo
    {
        /// <summary>
        /// Identyfikator odbiorcy.
        /// </summary>
        IIdentifier ContractorId { get; }

        /// <summary>
        /// Identyfikator dokumentu (umowy).
        /// </summary>
        IIdentifier DocumentId { get; }

        /// <summary>
        /// Numer umowy.
        /// </summary>
        string NumberColumn { get; }

        /// <summary>
        /// Informacja czy dotyczy zgody czy sprzeciwu przy samozafakturowaniu wystawcy
        /// </summary>
        bool IsObjection { get; }

        /// <summary>
        /// Początek obowiązywania umowy.
        /// </summary>
        DateTime ValidFrom { get; }

        /// <summary>
        /// Koniec obowiązywania umowy.
        /// </summary>
        DateTime? ValidTo { get; set; }
        /// <summary>
        /// Set when the agreement comes from the business portal rather than being an individual
        /// agreement.
        /// </summary>
        bool IsFromBiznesPortal { get; set; }
    }

    /// <summary>
    /// Interfejs dostępu do danych przechowywanych w umowie.
    /// </summary>
    public interface IPoohAgreementInfo
    {
        /// <summary>
        /// Identyfikator odbiorcy.
        /// </summary>
        IIdentifier ContractorId { get; }

        /// <summary>
        /// Identyfikator dokumentu (umowy).
        /// </summary>
        IIdentifier DocumentId { get; }

        /// <summary>
        /// Informacja czy dotyczy zgody czy sprzeciwu przy samozafakturowaniu wystawcy
        /// </summary>
        bool IsObjection { get; }

        /// <summary>
        /// Informacja o tym, czy odbiorca jest zweryfikowany w Międzyfirmach.
        /// </summary>
        bool IsContractorVerified { get; set; }

        /// <summary>
        /// Początek obowiązywania umowy.
        /// </summary>
        DateTime ValidFrom { get; }

        /// <summary>
        /// Koniec obowiązywania umowy.
        /// </summary>
        DateTime? ValidTo { get; set; }
    }
}
