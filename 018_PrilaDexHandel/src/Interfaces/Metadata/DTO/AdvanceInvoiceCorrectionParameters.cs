using System;
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.Metadata;


namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// DTO parametrów korekty faktury zaliczkowej
    /// </summary>
    public class AdvanceInvoiceCorrectionParameters : ComplexTypeWrapper
    {
        /// <summary>
        /// Numer zamówienia u kontrahenta
        /// </summary>
        [XmlElement("ForeignOrderDocumentNumber")]
        public virtual ISimpleTypeWrapper<string> ForeignOrderDocumentNumber => GetProp("ForeignOrderDocumentNumber", () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// Data zamówienia u kontrahenta
        /// </summary>
        [XmlElement("ForeignOrderOperationDate")]
        public virtual ISimpleTypeWrapper<DateTime> ForeignOrderOperationDate => GetProp("ForeignOrderOperationDate", () => new SimpleTypeWrapper<DateTime>());

        /// <summary>
        /// Kontrahent zamówienia u kontrahenta
        /// </summary>
        [XmlElement("ContractorName")]
        public virtual ISimpleTypeWrapper<string> ContractorName => GetProp("ContractorName", () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// Wartość brutto zamówienia u kontrahenta
        /// </summary>
        [XmlElement("ForeignOrderValueGross")]
        public virtual ISimpleTypeWrapper<decimal> ForeignOrderValueGross => GetProp("ForeignOrderValueGross", () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Wartość zaliczek na zamówienie u kontrahenta
        /// </summary>
        [XmlElement("ForeignOrderAdvanceInvoicesTotal")]
        public virtual ISimpleTypeWrapper<decimal> ForeignOrderAdvanceInvoicesTotal => GetProp("ForeignOrderAdvanceInvoicesTotal", () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Kwota z walutą wartości do rozliczenia w walucie
        /// </summary>
        [XmlElement("TotalAmountWithCurrency")]
        public virtual ISimpleTypeWrapper<string> TotalAmountWithCurrency => GetProp("TotalAmountWithCurrency", () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// Waluta faktury
        /// </summary>
        [XmlElement("Currency")]
        public virtual ISimpleTypeWrapper<string> Currency => GetProp("Currency", () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// Faktura skorygowana
        /// </summary>
        [XmlElement("CorrectedSaleDocument")]
        public virtual SaleDocument CorrectedSaleDocument => GetProp("CorrectedSaleDocument", () => new SaleDocument());

        /// <summary>
        /// Wartość faktury skorygowanej
        /// </summary>
        [XmlElement("CorrectedAdvanceInvoiceAmount")]
        public virtual ISimpleTypeWrapper<decimal> CorrectedAdvanceInvoiceAmount => GetProp("CorrectedAdvanceInvoiceAmount", () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Górny próg korekty
        /// </summary>
        [XmlElement("CorrectionMaximumAmount")]
        public virtual ISimpleTypeWrapper<decimal> CorrectionMaximumAmount => GetProp("CorrectionMaximumAmount", () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Dolny próg korekty
        /// </summary>
        [XmlElement("CorrectionMinimumAmount")]
        public virtual ISimpleTypeWrapper<decimal> CorrectionMinimumAmount => GetProp("CorrectionMinimumAmount", () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Deklarowana kwota na fakturze
        /// </summary>
        [XmlElement("DeclaredAmount")]
        public virtual ISimpleTypeWrapper<decimal> DeclaredAmount => GetProp("DeclaredAmount", () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Deklarowany procent zaliczki
        /// </summary>
        [XmlElement("DeclaredPercent")]
        public virtual ISimpleTypeWrapper<decimal> DeclaredPercent => GetProp("DeclaredPercent", () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Sposób ujęcia zaliczki na fakturze
        /// </summary>
        [XmlElement("PaymentBreakdown")]
        public virtual IDictionaryTypeWrapper<int> PaymentBreakdown => GetProp("PaymentBreakdown", () => new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdBZHZhbmNlSW52b2ljZVBheW1lbnRCcmVha2Rvd24nPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="));

        /// <summary>
        /// Kwota korekty
        /// </summary>
        [XmlElement("CorrectionAmount")]
        public virtual ISimpleTypeWrapper<decimal> CorrectionAmount => GetProp("CorrectionAmount", () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Pozostała kwota
        /// </summary>
        [XmlElement("RemainingAmount")]
        public virtual ISimpleTypeWrapper<decimal> RemainingAmount => GetProp("RemainingAmount", () => new SimpleTypeWrapper<decimal>());
    }
}
