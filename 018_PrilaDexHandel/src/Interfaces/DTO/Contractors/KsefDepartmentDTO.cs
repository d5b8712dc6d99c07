namespace PrilaDex.Handel.Interfaces.DTO.Contractors
{
    /// <summary>
    /// KSeF delivery data tied to one shipping address row.
    /// </summary>
    public class KsefDepartmentDTO
    {
        /// <summary>
        /// Id z tabeli Sql.STPlatnicy_Adresy_Wysylki
        /// </summary>
        public int STPostOfficeAddressesId { get; set; }

        /// <summary>
        /// Id departamentu utworzony na podstawie płatnik_guid + ciąg losowanych znaków
        /// </summary>
        public string KsefDepartmentValue { get; set; }

        /// <summary>
        /// Imię osoby kontaktowej z adresu
        /// </summary>
        public string FirstNameThirdParty { get; set; }

        /// <summary>
        /// Nazwisko osoby kontaktowej z adresu
        /// </summary>
        public string SurnameThirdParty { get; set; }

        /// <summary>
        /// Nr telefonu osoby kontaktowej
        /// </summary>
        public string TelThirdParty { get; set; }

        /// <summary>
        /// Adres email osoby kontaktowej
        /// </summary>
        public string EmailThirdParty { get; set; }

        /// <summary>
        /// Numer GLN adresu
        /// </summary>
        public string GLN { get; set; }

        /// <summary>
        /// Numer EORI / Koda Adresu Płatnika
        /// </summary>
        public string EORI { get; set; }
    }
}
