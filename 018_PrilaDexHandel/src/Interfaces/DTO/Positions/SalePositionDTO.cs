using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO.Products;
using PrilaDex.Handel.Interfaces.DTO.Sale;

namespace PrilaDex.Handel.Interfaces.DTO.Positions
{
    /// <summary>
    /// DTO służące do przenoszenia informacji o pozycji dokumentu sprzedażowego między warstwami systemu
    /// </summary>
    [Serializable]
    public class SalePositionDTO : ISalePositionDTO
    {
        /// <summary>
        /// Pozycja dokumentu
        /// </summary>
        public SalePositionDTO() { }

        /// <summary>
        /// Tworzy pozycje dokumentu sprzedażowego na podstawie pozycji DBO
        /// </summary>
        /// <param name="dbo">DBO pozycji dokumentu</param>
        public SalePositionDTO(SalePositionDBO dbo)
        {
            // Every field is copied straight from the DBO; a null dbo throws
            // NullReferenceException on the first access, so callers must pass an existing
            // position.
            Id = dbo.Id;
            ProductId = dbo.ProductId;
            ProductCode = dbo.ProductShortcut;
            ProductDescription = dbo.Description;
            // Product stays null when the DBO has no product card, so readers of Product must
            // handle null; the setter is private, so only these constructors can fill it.
            if (dbo.Product != null)
            {
                Product = new DocumentProductInfoDTO(dbo.Product);
            }
            PKWiU = dbo.PKWiU;
            PCN = dbo.PCN;
            UnitOfMeasurement = dbo.UnitOfMeasurement;
            EvidenceUnitOfMeasurement = dbo.EvidenceUnitOfMeasurement;
            Quantity = dbo.Quantity;
            EvidenceQuantity = dbo.EvidenceQuantity;
            PriceTypeId = dbo.PriceTypeId;
            // Price, ValueGross and ValueNet take the document-currency values, while ValueVat
            // takes the DBO's ValueVat, which carries no InCurrency suffix.
            Price = dbo.PriceInCurrency;
            ValueGross = dbo.ValueGrossInCurrency;
            ValueVat = dbo.ValueVat;
            ValueNet = dbo.ValueNetInCurrency;
            VatRateId = dbo.VatRateId;
            OrdinalNumber = dbo.OrdinalNumber;
            ReservationType = dbo.ReservationType;
            ReverseCharge = dbo.ReverseCharge;
            DiscountAmountInCurrency = dbo.DiscountAmountInCurrency;
            // The DBO's Discount maps to DiscountPercent; both discount properties have private
            // setters, so only these constructors set them.
            DiscountPercent = dbo.Discount;
            PriceListPriceInCurrency = dbo.PriceListPriceInCurrency;
            AccountingPattern = dbo.AccountingPattern;
            VatRegister = dbo.VatRegister;
            Guid = dbo.Guid;
            JPK_V7 = dbo.JPK_V7;
        }

        /// <summary>
        /// Tworzy pozycje dokumentu sprzedażowego na podstawie pozycji DBO
        /// </summary>
        /// <param name="dbo">DBO pozycji dokumentu</param>
        public SalePositionDTO(ForeignOrderPositionDBO dbo)
        {
            // Same mapping as the SalePositionDBO constructor, except for the accounting fields
            // below and JPK_V7.
            Id = dbo.Id;
            ProductId = dbo.ProductId;
            ProductCode = dbo.ProductShortcut;
            ProductDescription = dbo.Description;
            if (dbo.Product != null)
            {
                Product = new DocumentProductInfoDTO(dbo.Product);
            }
            PKWiU = dbo.PKWiU;
            PCN = dbo.PCN;
            UnitOfMeasurement = dbo.UnitOfMeasurement;
            EvidenceUnitOfMeasurement = dbo.EvidenceUnitOfMeasurement;
            Quantity = dbo.Quantity;
            EvidenceQuantity = dbo.EvidenceQuantity;
            PriceTypeId = dbo.PriceTypeId;
            Price = dbo.PriceInCurrency;
            ValueGross = dbo.ValueGrossInCurrency;
            ValueVat = dbo.ValueVat;
            ValueNet = dbo.ValueNetInCurrency;
            VatRateId = dbo.VatRateId;
            OrdinalNumber = dbo.OrdinalNumber;
            ReservationType = dbo.ReservationType;
            ReverseCharge = dbo.ReverseCharge;
            DiscountAmountInCurrency = dbo.DiscountAmountInCurrency;
            DiscountPercent = dbo.Discount;
            PriceListPriceInCurrency = dbo.PriceListPriceInCurrency;
            // A foreign order position carries no accounting pattern or VAT register, so these get
            // fixed defaults: an empty pattern string and no register.
            AccountingPattern = string.Empty;
            VatRegister = null;
            // JPK_V7 is not assigned here and stays null for positions built from a foreign order.
            Guid = dbo.Guid;
        }

        /// <summary>
        /// Id pozycji dokumentu
        /// </summary>
        public int? Id { get; set; }

        /// <summary>
        /// Id kartoteki towaru na podstawie numeru (Numer towaru)
        /// </summary>
        public int? ProductId { get; set; }

        /// <summary>
        /// Kod kartoteki towaru na podstawie numeru (Numer towaru)
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// Nazwa pozycji kartoteki towaru na podstawie numeru (Numer towaru)
        /// </summary>
        public string ProductDescription { get; set; }

        /// <summary>
        /// Nazwa towaru
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Pkwiu pozycji
        /// </summary>
        public string PKWiU { get; set; }

        /// <summary>
        /// Jednostka miary 
        /// </summary>
        public string UnitOfMeasurement { get; set; }

        /// <summary>
        /// Jednostka miary ewidencyjna
        /// </summary>
        public string EvidenceUnitOfMeasurement { get; set; }

        /// <summary>
        /// Ilość towaru
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// Ilość ewidencyjna towary
        /// </summary>
        public decimal EvidenceQuantity { get; set; }

        /// <summary>
        /// Typ ceny
        /// </summary>
        public int? PriceTypeId { get; set; }

        /// <summary>
        /// Wartość cennika pozycji (cena netto z cennika w $ lub € lub ?)
        /// </summary>
        public decimal PriceListPriceInCurrency { get; set; }

        /// <summary>
        /// Cena pozycji (cena netto w $ lub € lub ?)
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// Rabat pozycji
        /// </summary>
        public decimal DiscountPercent { get; private set; }

        /// <summary>
        /// Wartość udzielonego upustu pozycji (wartość w $ lub € lub ?)
        /// </summary>
        public decimal DiscountAmountInCurrency { get; private set; }

        /// <summary>
        /// Wartość brutto pozycji (wartość brutto w $ lub € lub ?)
        /// </summary>
        public decimal ValueGross { get; set; }

        /// <summary>
        /// Wartość VAT pozycji (wartość w $ lub € lub ?)
        /// </summary>
        public decimal ValueVat { get; set; }

        /// <summary>
        /// Wartość netto pozycji (wartość netto w $ lub € lub ?)
        /// </summary>
        public decimal ValueNet { get; set; }

        /// <summary>
        /// Id Stawki Vat
        /// </summary>
        public int? VatRateId { get; set; }

        /// <summary>
        /// Pole dynamiczne z typem toolPitu
        /// </summary>
        public object DynamicFields { get; set; }

        /// <summary>
        /// Kolejny numer pozycji
        /// </summary>
        public int OrdinalNumber { get; set; }

        /// <summary>
        /// Typ rezerwacji
        /// </summary>
        public short ReservationType { get; set; }

        /// <summary>
        /// Pozycje posiadające wartość True mają narzucony przez program Stawków VAT zerowy podatek. Są to pozycje w dokumentach dla kontrahentów o kraju spoza Polski.
        /// W takim wypadku stawka podatku dla pozycji wynosi "Nie podlega".
        /// </summary>
        public bool ReverseCharge { get; set; }

        /// <summary>
        /// Schemat księgowania pozycji
        /// </summary>
        public string AccountingPattern { get; set; }

        /// <summary>
        /// Grupa VAT
        /// </summary>
        public int? VatRegister { get; set; }

        /// <summary>
        /// Unikalny identyfikator GUID
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// Oznaczenie Towaru bądź Usługa do użytku w JPK_V7M
        /// </summary>
        public string JPK_V7 { get; set; }

        /// <summary>
        /// PCN na pozycji dokumentu
        /// </summary>
        public string PCN { get; set; }

        /// <summary>
        /// Kartoteka towaru, do którego jest przypisana pozycja
        /// </summary>
        [XmlElement("Product", typeof(DocumentProductInfoDTO))]
        public IDocumentProductInfoDTO Product { get; private set; }

        /// <summary>
        /// Dodatkowe dane związane z pozycją dokumentu
        /// </summary>
        [XmlIgnore]
        public IDictionary<string, object> ExtraData { get; set; }
        
        /// <summary>
        /// Rozliczenia pozycji dokumentu
        /// </summary>
        [XmlIgnore]
        public IList<ISalePositionSettlementDTO> SalePositionSettlements { get; set; }
    }
}
