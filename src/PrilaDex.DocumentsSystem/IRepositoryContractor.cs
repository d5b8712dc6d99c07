/*
 * Contract for a documents-repository contractor: bank and contact objects, identifiers, tax
 * numbers, postal address parts, a portal link and VAT-related flags, with every member both
 * readable and settable.
 */
using System;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.BankingInfos;
using Symfonia.Common.Subjects.Contacts;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// Kontrahent repozytorium dokumentów (dane adresowe, identyfikatory podatkowe, powiązanie z portalem); realizuje go CEdsContractor.
    /// </summary>
    public interface IRepositoryContractor
    {
        IBankingInfo BankingInfo { get; set; }
        IContact Contact { get; set; }
        /// <summary>
        /// Two identifiers are kept side by side, a Guid here and an IIdentifier below; this
        /// contract does not tie them together.
        /// </summary>
        Guid Identifier { get; set; }
        IIdentifier Id { get; set; }
        string Shortcut { get; set; }
        string Name { get; set; }
        string NIP { get; set; }
        string NIPUE { get; set; }
        string REGON { get; set; }
        string PESEL { get; set; }
        bool Active { get; set; }
        string Street { get; set; }
        string PostalCode { get; set; }
        string City { get; set; }
        string Email { get; set; }
        string HouseNumber { get; set; }
        string FlatNumber { get; set; }
        string Province { get; set; }
        string Commune { get; set; }
        string District { get; set; }
        string Country { get; set; }
        string PostOffice { get; set; }
        string PostOfficeBox { get; set; }
        string Phone { get; set; }
        /// <summary>
        /// Nullable, so a contractor can exist without this value; LastCheckDate below is nullable
        /// as well.
        /// </summary>
        Guid? PoohContractorUUID { get; set; }
        DateTime? LastCheckDate { get; set; }
        bool NaturalPerson { get; set; }
        bool VatPayerActive { get; set; }
        /// <summary>
        /// Typed with the SplitPayment type from the Services namespace rather than as a bool like
        /// the flags around it.
        /// </summary>
        PrilaDex.DocumentsSystem.Services.SplitPayment SplitPayment { get; set; }
        bool VIES { get; set; }
        bool LinkedUnit { get; set; }
    }
}
