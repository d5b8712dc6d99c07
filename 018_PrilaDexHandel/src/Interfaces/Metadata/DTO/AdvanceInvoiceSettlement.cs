/*
 * Describes an advance-invoice settlement as an XML-serializable wrapper object. Every property is
 * get-only and passes GetProp a key and a factory that builds an empty wrapper of the matching
 * type. Values are therefore read and changed through the returned wrapper, not through setters.
 * Each key is spelled the same as the property's XmlElement name.
 */
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class AdvanceInvoiceSettlement : ComplexTypeWrapper
    {
        /// <summary>
        /// The string passed to GetProp is kept identical to the XmlElement name here and in every
        /// property below, so a rename has to touch both places.
        /// </summary>
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id { get => GetProp("Id", () => new SimpleTypeWrapper<int>()); }

        [XmlElement("DocumentNumber")]
        public virtual ISimpleTypeWrapper<string> DocumentNumber { get => GetProp("DocumentNumber", () => new SimpleTypeWrapper<string>()); }

        [XmlElement("DocumentDate")]
        public virtual ISimpleTypeWrapper<System.DateTime> DocumentDate { get => GetProp("DocumentDate", () => new SimpleTypeWrapper<System.DateTime>()); }

        [XmlElement("ContractorName")]
        public virtual ISimpleTypeWrapper<string> ContractorName { get => GetProp("ContractorName", () => new SimpleTypeWrapper<string>()); }

        [XmlElement("ValueGross")]
        public virtual ISimpleTypeWrapper<decimal> ValueGross { get => GetProp("ValueGross", () => new SimpleTypeWrapper<decimal>()); }

        /// <summary>
        /// Holds the amount with its currency as one string, separate from the numeric ValueGross
        /// and the Currency code.
        /// </summary>
        [XmlElement("TotalAmountWithCurrency")]
        public virtual ISimpleTypeWrapper<string> TotalAmountWithCurrency { get => GetProp("TotalAmountWithCurrency", () => new SimpleTypeWrapper<string>()); }

        [XmlElement("Currency")]
        public virtual ISimpleTypeWrapper<string> Currency { get => GetProp("Currency", () => new SimpleTypeWrapper<string>()); }

        /// <summary>
        /// This GetProp overload also takes the item element name and item type, the same pair the
        /// XmlArrayItem attribute declares, so the attribute and the call must change together.
        /// </summary>
        [XmlElement("AdvancePositions"), XmlArrayItem("AdvanceInvoiceSettlementPosition", typeof(AdvanceInvoiceSettlementPosition))]
        public virtual ICollectionTypeWrapper AdvancePositions { get => GetProp("AdvancePositions", "AdvanceInvoiceSettlementPosition", typeof(AdvanceInvoiceSettlementPosition), () => new CollectionTypeWrapper()); }

        [XmlElement("ShowSettledPositions")]
        public virtual ISimpleTypeWrapper<bool> ShowSettledPositions { get => GetProp("ShowSettledPositions", () => new SimpleTypeWrapper<bool>()); }

        [XmlElement("RemainingAmount")]
        public virtual ISimpleTypeWrapper<decimal> RemainingAmount { get => GetProp("RemainingAmount", () => new SimpleTypeWrapper<decimal>()); }

        [XmlElement("SettlementAmount")]
        public virtual ISimpleTypeWrapper<decimal> SettlementAmount { get => GetProp("SettlementAmount", () => new SimpleTypeWrapper<decimal>()); }
    }
}
