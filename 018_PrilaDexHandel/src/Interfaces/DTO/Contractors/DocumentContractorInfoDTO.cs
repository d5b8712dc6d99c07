using System;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.DTO.Contractors
{
    /// <summary>
    /// DTO służące przenoszenia informacji o kontrahencie dla dokumentu
    /// </summary>
    [Serializable]
    public class DocumentContractorInfoDTO : IDocumentContractorInfoDTO
    {
        /// <summary>
        /// DTO służące przenoszenia informacji o kontrahencie dla dokumentu
        /// </summary>
        /// <param name="dbo">DocumentContractorInfoDBO</param>
        public DocumentContractorInfoDTO(DocumentContractorInfoDBO dbo)
        {
            // Copies every field from the DBO, and all setters are private, so this constructor is
            // the only way to fill the object; a null dbo throws here.
            Id = dbo.Id;
            Name = dbo.Name;
            Code = dbo.Code;
            CanNegotiatePrice = dbo.CanNegotiatePrice;
            Nip = dbo.Nip;
            ContactPerson = dbo.ContactPerson;
            City = dbo.City;
            CountryName = dbo.CountryName;
            PostCode = dbo.PostCode;
            Street = dbo.Street;
            HouseNumber = dbo.HouseNumber;
            FlatNumber = dbo.FlatNumber;
            ElementId = dbo.ElementId;
            ElementGuid = dbo.ElementGuid;
            PaymentFormId = dbo.PaymentFormId;
            PaymentRegistryId = dbo.PaymentRegistryId;
            SplitPayment = dbo.SplitPayment;
            // PriceKind is a non-nullable enum here, so whatever value the DBO holds is copied
            // unchecked.
            PriceKind = dbo.PriceKind;
            PriceTypeId = dbo.PriceTypeId;
            // NaturalPerson stays a nullable byte, not a bool, so null means the DBO has no value
            // for it.
            NaturalPerson = dbo.NaturalPerson;
        }

        /// <summary>
        /// Id dostawcy
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// Nazwa dostawcy
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Nr identyfikacyjny dostawcy
        /// </summary>
        public string Code { get; private set; }

        /// <summary>
        /// Flaga określająca czy kontrahent może negocjować ceny
        /// </summary>
        public bool CanNegotiatePrice { get; private set; }

        /// <summary>
        /// NIP
        /// </summary>
        public string Nip { get; private set; }

        /// <summary>
        /// Osoba kontaktowa
        /// </summary>
        public string ContactPerson { get; private set; }

        /// <summary>
        /// Miejscowość
        /// </summary>
        public string City { get; private set; }

        /// <summary>
        /// Nazwa kraju, z którego przedsiębiorca pochodzi
        /// </summary>
        public string CountryName { get; private set; }

        /// <summary>
        /// Kod pocztowy 
        /// </summary>
        public string PostCode { get; private set; }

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
        /// Id adresu dostawcy
        /// </summary>
        public int? ElementId { get; private set; }

        /// <summary>
        /// Unikalny identyfikator GUID adresu dostawcy
        /// </summary>
        public Guid? ElementGuid { get; private set; }

        /// <summary>
        /// Typ płatności dla klienta
        /// </summary>
        public int? PaymentFormId { get; private set; }

        /// <summary>
        /// Terminarz płatności dla klienta
        /// </summary>
        public int? PaymentRegistryId { get; private set; }

        /// <summary>
        /// Mechanizm podzielonej płatności
        /// </summary>
        public short? SplitPayment { get; private set; }

        /// <summary>
        /// Rodzaj ceny przypisany dla klienta
        /// </summary>
        public PriceKind PriceKind { get; private set; }

        /// <summary>
        /// Domyślny typ ceny przypisany dla klienta
        /// </summary>
        public short? PriceTypeId { get; private set; }

        /// <summary>
        /// Flaga określająca czy dostawca jest osobą fizyczną
        /// </summary>
        public byte? NaturalPerson { get; private set; }
    }
}
