using System;

namespace PrilaDex.Handel.Interfaces.DTO.Departments
{
    /// <summary>
    /// Flat row for the KSeF departments card index: a contractor together with one shipping
    /// address and its contact person.
    /// </summary>
    public class HmKSeFDepartmentsCardIndexDTO
    {
        /// <summary>
        /// The remaining fields follow their own doc comments; only Id has none.
        /// </summary>
        public int Id { get; set; }
        
        /// <summary>
        /// Id Dostawcy
        /// </summary>
        public int ContractorId { get; set; }
        
        /// <summary>
        /// Kod Dostawcy
        /// </summary>
        public string ContractorShortcut { get; set; }
        
        /// <summary>
        /// Skrócona nazwa Dostawcy
        /// </summary>
        public string ContractorName { get; set; }
        
        /// <summary>
        /// Pełny Nip Dostawcy
        /// </summary>
        public string ContractorNip { get; set; }
        
        /// <summary>
        /// Nip UE Dostawcy
        /// </summary>
        public string ContractorNipUe { get; set; }

        /// <summary>
        /// Pesel Dostawcy
        /// </summary>
        public string ContractorPesel { get; set; }

        /// <summary>
        /// Id Adresu wysyłki
        /// </summary>
        public int ContactId { get; set; }
        
        /// <summary>
        /// Id Adresu wysyłki w formie Guid
        /// </summary>
        public Guid ContactGuid { get; set; }

        /// <summary>
        /// Skrócona nazwa adresu wysyłki
        /// </summary>
        public string AddressName { get; set; }
        
        /// <summary>
        /// Pełny adres składający się z:
        ///   Ulica adresu
        ///   Numer domu
        ///   Kod pocztowy adresu
        ///   Kraj adresu.
        /// </summary>
        public string StreetFullAddress { get; set; }
        
        /// <summary>
        /// Miejsce Adresu
        /// </summary>
        public string Place { get; set; }
        
        /// <summary>
        /// Województwo Adresu
        /// </summary>
        public string Province { get; set; }

        /// <summary>
        /// Kraj adresu
        /// </summary>
        public string Country { get; set; }
        
        /// <summary>
        /// Identyfikator miejsca dostawy w KSeF
        /// </summary>
        public string KsefDepartmentValue { get; set; }

        /// <summary>
        /// Pełna nazwa osoby kontaktowej
        /// </summary>
        public string ContactPersonFullName { get; set; }

        /// <summary>
        /// Imię osoby kontaktowej
        /// </summary>
        public string FirstNameThirdParty { get; set; }

        /// <summary>
        /// Nazwisko osoby kontaktowej
        /// </summary>
        public string SurnameThirdParty { get; set; }

        /// <summary>
        /// Nr telefonu osoby kontaktowej
        /// </summary>
        public string TelThirdParty { get; set; }

        /// <summary>
        /// Adres e-mail osoby kontaktowej
        /// </summary>
        public string EmailThirdParty { get; set; }
    }
}
