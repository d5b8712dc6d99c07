namespace PrilaDex.DocumentsSystem.Services.Pooh
{
    #region Using Directives
    using PrilaDex.Documents.Services;
    using PrilaDex.DocumentsSystem.BO;
    using PrilaDex.DocumentsSystem.Services.Resources;
    using PrilaDex.Puchatek.Core;
    using Symfonia.Common.Defs;
    using Symfonia.Common.Descriptions;
    using Symfonia.Common.eArchive.Authorization;
    using System;
    using System.Collections.Generic;
    #endregion

    #region BlackListItemDTO
    /// <summary>
    /// Reprezentuje kontrahenta na czarnej Liście
    /// </summary>
    public class BlackListItemDTO
    {
        /// <summary>
        /// Id pozycji na czarnej Liście
        /// </summary>
        public Guid BlackListItemId { get; set; }

        /// <summary>
        /// Identyfikator kontrahenta nadany przez Poohadek
        /// </summary>
        public Guid PoohContractorId { get; set; }

        /// <summary>
        /// Datą dodania na czarną Listę
        /// </summary>
        public DateTime? DateFrom { get; set; }
    }

    #endregion

    #region ContractorDataDTO
    /// <summary>
    /// Stanowi DTO dla <see cref="IContractorData"/>
    /// </summary>
    internal class ContractorDataDTO : IContractorData
    {
        /// <summary>
        /// Pobiera lub ustawia nazwę miescowości klienta
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// Pobiera lub ustawia adres email klienta
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Pobiera lub ustawia nr mieszkania klienta
        /// </summary>
        public string FlatNo { get; set; }

        /// <summary>
        /// Pobiera lub ustawia numer KRS klienta
        /// </summary>
        public string KRS { get; set; }

        /// <summary>
        /// Pobiera lub ustawia nazwę klienta
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Pobiera lub ustawia NIP klienta
        /// </summary>
        public string NIP { get; set; }

        /// <summary>
        /// Pobiera lub ustawia nr telefonu klienta
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Pobiera lub ustawia kod pocztowy
        /// </summary>
        public string PostCode { get; set; }

        /// <summary>
        /// Pobiera lub ustawia REGON klienta
        /// </summary>
        public string REGON { get; set; }

        /// <summary>
        /// Pobiera lub ustawia kolekcję osób upoważnionych do działania w imieniu kientaklienta
        /// </summary>
        public List<PrilaDex.Puchatek.Core.Representative> Representatives { get; set; }

        /// <summary>
        /// Pobiera lub ustawia numer seryjny reprezentujący kontrahenta podmiotów powiązanych
        /// </summary>
        public string SageSerialNumber { get; set; }

        /// <summary>
        /// Pobiera lub ustawia nazwe ulicy klienta
        /// </summary>
        public string Street { get; set; }

        /// <summary>
        /// Pobiera lub ustawia nr budynku klienta
        /// </summary>
        public string StreetNo { get; set; }
    }

    #endregion

    #region PoohContractorDTO
    /// <summary>
    /// Stanowi DTO dla kontrahenta Poohadek
    /// </summary>
    public class PoohContractorDTO
    {
        /// <summary>
        /// Id kontratnta w Poohu
        /// </summary>
        public Guid? PoohContractorId { get; set; }

        /// <summary>
        /// Nip Klienta
        /// </summary>
        public string Nip { get; set; }

        /// <summary>
        /// Status umowy dla konterahenta
        /// </summary>
        public bool HasValidContract { get; set; }

        /// <summary>
        /// Lista umów zawartych z Klientem
        /// </summary>
        public List<PoohAgreementDTO> Agreements { get; set; }
    }
    #endregion
}
