/*
 * Describes one division position of a foreign order as an XML-serializable wrapper. Each property
 * hands its element name and a factory for an empty typed wrapper to the base GetProp, so values
 * are read and written through ISimpleTypeWrapper or ICollectionTypeWrapper objects rather than
 * plain fields.
 */
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ForeignOrderPositionDivisionPosition: ComplexTypeWrapper
    {
        /// <summary>
        /// OrdinalNumber is the only nullable number here, so a position may carry no ordinal.
        /// </summary>
        [XmlElement("OrdinalNumber")]
        public virtual ISimpleTypeWrapper<int?> OrdinalNumber => GetProp("OrdinalNumber", () => new SimpleTypeWrapper<int?>());

        [XmlElement("NodeId")]
        public virtual ISimpleTypeWrapper<int> NodeId => GetProp("NodeId", () => new SimpleTypeWrapper<int>());

        [XmlElement("Shortcut")]
        public virtual ISimpleTypeWrapper<string> Shortcut => GetProp("Shortcut", () => new SimpleTypeWrapper<string>());

        [XmlElement("VatRateId")]
        public virtual ISimpleTypeWrapper<int> VatRateId => GetProp("VatRateId", () => new SimpleTypeWrapper<int>());

        [XmlElement("Description")]
        public virtual ISimpleTypeWrapper<string> Description => GetProp("Description", () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// Net and gross values are kept as separate decimals; nothing in this class derives one
        /// from the other.
        /// </summary>
        [XmlElement("PositionValueNet")]
        public virtual ISimpleTypeWrapper<decimal> PositionValueNet => GetProp("PositionValueNet", () => new SimpleTypeWrapper<decimal>());

        [XmlElement("PositionValueGross")]
        public virtual ISimpleTypeWrapper<decimal> PositionValueGross => GetProp("PositionValueGross", () => new SimpleTypeWrapper<decimal>());

        [XmlElement("AdvanceInvoicesValueSumGross")]
        public virtual ISimpleTypeWrapper<decimal> AdvanceInvoicesValueSumGross => GetProp("AdvanceInvoicesValueSumGross", () => new SimpleTypeWrapper<decimal>());

        [XmlElement("AdvanceInvoicesSettledValueSumGross")]
        public virtual ISimpleTypeWrapper<decimal> AdvanceInvoicesSettledValueSumGross => GetProp("AdvanceInvoicesSettledValueSumGross", () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Unlike the simple properties, the collection call also passes the item name and the
        /// AdvanceInvoiceDivisionPosition type alongside the factory.
        /// </summary>
        [XmlElement("AdvanceInvoiceDivisionPositions")]
        [XmlArrayItem("AdvanceInvoiceDivisionPosition", typeof(AdvanceInvoiceDivisionPosition))]
        public virtual ICollectionTypeWrapper AdvanceInvoiceDivisionPositions => GetProp("AdvanceInvoiceDivisionPositions",nameof(AdvanceInvoiceDivisionPosition), typeof(AdvanceInvoiceDivisionPosition), () => new CollectionTypeWrapper());
    }
}
