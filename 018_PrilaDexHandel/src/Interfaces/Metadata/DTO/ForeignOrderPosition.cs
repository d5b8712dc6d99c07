using PrilaDex.Common.Metadata.API.Attributes;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Pozycja zamówienia obcego.
    /// </summary>
    public class ForeignOrderPosition : SaleBasePosition
    {
        /// <summary>
        /// Konwersja ForeignOrderPositionLight do ForeignOrderPosition.
        /// </summary>
        public static explicit operator ForeignOrderPosition(ForeignOrderPositionLight foreignOrderPositionLight) 
        {
            // The conversion goes through the light object's underlying source row instead of
            // copying fields one by one, so every property defined on ForeignOrderPosition is read
            // from that same row. A field that the light row does not carry comes back in its
            // wrapper's default state, not as an error.
            return foreignOrderPositionLight.GetXSourceRow<ForeignOrderPosition>();
        }
        
        /// <inheritdoc />
        public override bool ResetCompletedQuantity()
        {
            // A foreign order position never has its completed quantity reset, whatever the base
            // class would do. Returning false reports to the caller that nothing was changed, so
            // completion state carried over from the source order survives processing on this
            // side.
            return false;
        }
        
        /// <summary>
        /// Identyfikator towaru lub usługi.
        /// </summary>
        [XmlElement("ProductId")]
        public override ISimpleTypeWrapper<int> ProductId => GetProp("ProductId", () => new SimpleTypeWrapper<int>());

        /// <summary>
        /// Nazwa towaru lub usługi.
        /// </summary>
        [XmlElement("Description")]
        public override ISimpleTypeWrapper<string> Description => GetProp("Description", () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// Typ rezerwacji.
        /// </summary>
        [XmlElement("ReservationType")]
        public override IDictionaryTypeWrapper<int> ReservationType => GetProp("ReservationType", () => new DictionaryTypeWrapper<int>(
                "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdSZXNlcnZhdGlvblR5cGVzJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+U2hvcnRjdXQ8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4="));

        /// <summary>
        /// Jednostka miary.
        /// </summary>
        [XmlElement("UnitOfMeasurement")]
        public override IDictionaryTypeWrapper<string> UnitOfMeasurement => GetProp("UnitOfMeasurement", () =>
            new DictionaryTypeWrapper<string>(
                "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdVbml0c09mTWVhc3VyZSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZE9uU2VydmVyIFhQYXRoPSIvQmFzZVBvc2l0aW9uL1Byb2R1Y3RJZCIgU2VydmVyRmlsdGVyPSJQcm9kdWN0SWQgZXEgcmVsYXRlZC5JZCIgLz4NCiAgICA8RmlsdGVyQnlSZWxhdGVkRmllbGRPblNlcnZlciBYUGF0aD0iL0Jhc2VQb3NpdGlvbi9Jc1NldCIgU2VydmVyRmlsdGVyPSJJc1NldCBlcSByZWxhdGVkLklkIiAvPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"));

        /// <summary>
        /// Rabat [%].
        /// </summary>
        [XmlElement("Discount")]
        public override ISimpleTypeWrapper<decimal?> Discount => GetProp("Discount", () => new SimpleTypeWrapper<decimal?>());

        /// <summary>
        /// Ilość określonego towaru lub usługi.
        /// </summary>
        [XmlElement("Quantity")]
        public override ISimpleTypeWrapper<decimal> Quantity => GetProp("Quantity", () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Typ wartości ceny [Wartość Netto, Wartość brutto].
        /// </summary>
        [XmlElement("PriceTypeId")]
        public override IDictionaryTypeWrapper<int> PriceTypeId => GetProp("PriceTypeId", () => new DictionaryTypeWrapper<int>(
                "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdQb3NpdGlvbnNTZWxsaW5nUHJpY2VUeXBlcyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlRpdGxlPC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"));

        /// <summary>
        /// Wartość brutto nowej pozycji.
        /// </summary>
        [XmlElement("ValueGross")]
        public override ISimpleTypeWrapper<decimal> ValueGross => GetProp("ValueGross", () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Wartość netto nowej pozycji.
        /// </summary>
        [XmlElement("Value")]
        public override ISimpleTypeWrapper<decimal> Value => GetProp("Value", () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Cena brutto towaru lub usługi.
        /// </summary>
        [XmlElement("PriceGross")]
        public override ISimpleTypeWrapper<decimal> PriceGross => GetProp("PriceGross", () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Cena netto towaru lub usługi.
        /// </summary>
        [XmlElement("Price")]
        public override ISimpleTypeWrapper<decimal> Price => GetProp("Price", () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Stawka VAT.
        /// </summary>
        [XmlElement("VatRateId")]
        public override IDictionaryTypeWrapper<int> VatRateId => GetProp("VatRateId", () => new DictionaryTypeWrapper<int>(
            "PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdWYXRSYXRlcyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZCBYUGF0aD0iL0Jhc2VQb3NpdGlvbi9CYXNlVHlwZSI+cmVsYXRlZC5WYWx1ZSBuZSA0NiBvciBJc05wIGVxIHRydWUgb3IgSXNaZXJvIGVxIHRydWU8L0ZpbHRlckJ5UmVsYXRlZEZpZWxkPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZCBYUGF0aD0iL0Jhc2VQb3NpdGlvbi9CYXNlVHlwZSI+cmVsYXRlZC5WYWx1ZSBuZSAxMTQgb3IgSXNOcCBlcSB0cnVlIG9yIElzWmVybyBlcSB0cnVlPC9GaWx0ZXJCeVJlbGF0ZWRGaWVsZD4NCiAgICA8RmlsdGVyQnlSZWxhdGVkRmllbGQgWFBhdGg9Ii9CYXNlUG9zaXRpb24vQmFzZVR5cGUiPnJlbGF0ZWQuVmFsdWUgbmUgNDUgb3IgSXNOcCBlcSB0cnVlIG9yIElzWmVybyBlcSB0cnVlPC9GaWx0ZXJCeVJlbGF0ZWRGaWVsZD4NCiAgICA8RmlsdGVyQnlSZWxhdGVkRmllbGQgWFBhdGg9Ii9CYXNlUG9zaXRpb24vQmFzZVR5cGUiPnJlbGF0ZWQuVmFsdWUgbmUgMTIwIG9yIElzTnAgZXEgdHJ1ZSBvciBJc1plcm8gZXEgdHJ1ZTwvRmlsdGVyQnlSZWxhdGVkRmllbGQ+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+U2hvcnRjdXQ8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4="));

        /// <summary>
        /// Wartość do rozliczenia w walucie dokumentu.
        /// </summary>
        [XmlElement("ForSettlement")]
        public virtual ISimpleTypeWrapper<decimal> ForSettlement => GetProp("ForSettlement", () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Wartość do rozliczenia.
        /// </summary>
        [XmlElement("ForSettlementPLN")]
        public virtual ISimpleTypeWrapper<decimal> ForSettlementPLN => GetProp("ForSettlementPLN", () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Informuje czy pozycja została uwzględniona w fakturze zaliczkowej.
        /// </summary>
        [XmlElement("UsedInAdvanceInvoice")]
        public virtual ISimpleTypeWrapper<bool> UsedInAdvanceInvoice => GetProp("UsedInAdvanceInvoice", () => new SimpleTypeWrapper<bool>());

        /// <summary>
        /// Zaliczka brutto.
        /// </summary>
        [XmlElement("AdvanceInvoiceValueGross")]
        public virtual ISimpleTypeWrapper<decimal?> AdvanceInvoiceValueGross => GetProp("AdvanceInvoiceValueGross", () => new SimpleTypeWrapper<decimal?>());

        /// <summary>
        /// Identyfikator pozycji oferty odpowiadający danej pozycji zamówienia.
        /// </summary>
        [XmlElement("RelatedOfferPositionId")]
        public virtual ISimpleTypeWrapper<int> RelatedOfferPositionId => GetProp("RelatedOfferPositionId", () => new SimpleTypeWrapper<int>());

        /// <summary>
        /// Pozycje podziału faktur zaliczkowych.
        /// </summary>
        [XmlElement("AdvanceInvoiceDivisionPositions")]
        [XmlArrayItem("AdvanceInvoiceDivisionPosition", typeof(AdvanceInvoiceDivisionPosition))]
        public virtual ICollectionTypeWrapper AdvanceInvoiceDivisionPositions => GetProp("AdvanceInvoiceDivisionPositions",
            "AdvanceInvoiceDivisionPosition", typeof(AdvanceInvoiceDivisionPosition), () => new CollectionTypeWrapper());

        /// <summary>
        /// OO.
        /// </summary>
        [XmlElement("OO")]
        public override ISimpleTypeWrapper<bool> OO => GetProp("OO", () => new SimpleTypeWrapper<bool>());
        /// <summary>
        /// Status towaru.
        /// </summary>
        [XmlElement("StockStatus")]
        public override ISimpleTypeWrapper<string> StockStatus => GetProp("StockStatus", () => new SimpleTypeWrapper<string>());
    }
}
