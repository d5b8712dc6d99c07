namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    /// <summary>
    /// Klasa służąca do połączenia danych kontrahenta i adresu
    /// </summary>
    public class DocumentContractorAddressInfoDBO
    {
        /// <summary>
        /// Id dostawcy
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// NIP
        /// </summary>
        public string Nip { get; private set; }

        /// <summary>
        /// Nazwa skrócona dostawcy
        /// </summary>
        public string ContractorName { get; private set; }

        /// <summary>
        /// Id dostawcy
        /// </summary>
        public int? ContractorId { get; private set; }

        /// <summary>
        /// Miejscowość
        /// </summary>
        public string City { get; private set; }

        /// <summary>
        /// Kod pocztowy
        /// </summary>
        public string PostalCode { get; private set; }

        /// <summary>
        /// Ulica
        /// </summary>
        public string Street { get; private set; }

        /// <summary>
        /// Numer 
        /// </summary>
        public string HouseNumber { get; private set; }

        /// <summary>
        /// Numer mieszkania
        /// </summary>
        public string FlatNumber { get; private set; }

        /// <summary>
        /// Id kraju
        /// </summary>
        public int CountryId { get; private set; }

        /// <summary>
        /// Nazwa kraju
        /// </summary>
        public string CountryName { get; private set; }

        /// <summary>
        /// Symbol kraju
        /// </summary>
        public string CountryCode { get; private set; }

        /// <summary>
        /// Nazwa adresu doładwczego
        /// </summary>
        public string AddressName { get; private set; }
    }
}
