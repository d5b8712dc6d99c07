/*
 * Describes one settlement entry linking a position to a warehouse delivery, in two forms.
 * BasePositionSettlement is a ComplexTypeWrapper whose members are each fetched from GetProp by a
 * string key, with a factory that builds an empty typed wrapper. BasePositionSettlementLight
 * carries the same values as plain properties, with a name list for LightDataRow consumers.
 */
using System;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;
using System.Xml.Serialization;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class BasePositionSettlement : ComplexTypeWrapper
    {
        /// <summary>
        /// The short name this wrapper reports through the overridden NotificationDataName.
        /// </summary>
        public override string NotificationDataName { get { return "BPS"; } }

        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id
        {
            // The key passed to GetProp matches the XmlElement name and the property name. All
            // three should change together.
            get { return GetProp("Id", () => new SimpleTypeWrapper<int>()); }
        }

        [XmlElement("WarehouseDeliveryId")]
        public virtual ISimpleTypeWrapper<int> WarehouseDeliveryId
        {
            get { return GetProp("WarehouseDeliveryId", () => new SimpleTypeWrapper<int>()); }
        }

        [XmlElement("PositionId")]
        public virtual ISimpleTypeWrapper<int> PositionId
        {
            get { return GetProp("PositionId", () => new SimpleTypeWrapper<int>()); }
        }

        [XmlElement("OperationDate")]
        public virtual ISimpleTypeWrapper<DateTime> OperationDate
        {
            // Typed as plain DateTime, not DateTime?, so the wrapper has no null state of its own
            // for a missing operation date.
            get { return GetProp("OperationDate", () => new SimpleTypeWrapper<DateTime>()); }
        }

        [XmlElement("Quantity")]
        public virtual ISimpleTypeWrapper<decimal> Quantity
        {
            get { return GetProp("Quantity", () => new SimpleTypeWrapper<decimal>()); }
        }

        [XmlElement("Value")]
        public virtual ISimpleTypeWrapper<decimal> Value
        {
            get { return GetProp("Value", () => new SimpleTypeWrapper<decimal>()); }
        }

        [XmlElement("OriginalQuantity")]
        public virtual ISimpleTypeWrapper<decimal> OriginalQuantity
        {
            get { return GetProp("OriginalQuantity", () => new SimpleTypeWrapper<decimal>()); }
        }

        [XmlElement("OriginalValue")]
        public virtual ISimpleTypeWrapper<decimal> OriginalValue
        {
            get { return GetProp("OriginalValue", () => new SimpleTypeWrapper<decimal>()); }
        }

        /// <summary>
        /// A nested complex wrapper rather than a simple value. It sits next to the scalar
        /// WarehouseDeliveryId, so both describe the same delivery and are kept separately.
        /// </summary>
        [XmlElement("WarehouseDelivery")]
        public virtual WarehouseDelivery WarehouseDelivery
        {
            get { return GetProp("WarehouseDelivery", () => new WarehouseDelivery()); }
        }
    }

    public class BasePositionSettlementLight : LightDataRow
    {
        /// <summary>
        /// Lists the eight scalar properties of the light row. The nested WarehouseDelivery object
        /// is left out, so name-driven code handles only flat values.
        /// </summary>
        protected static readonly string[] LocalProps = new[]
            {
                "Id",
                "WarehouseDeliveryId",
                "PositionId",
                "OperationDate",
                "Quantity",
                "Value",
                "OriginalQuantity",
                "OriginalValue"
            };

        public static string[] Props
        {
            get { return LocalProps; }
        }

        public int Id { get; set; }
        public int WarehouseDeliveryId { get; set; }
        public int PositionId { get; set; }
        public DateTime OperationDate { get; set; }
        public decimal Quantity { get; set; }
        public decimal Value { get; set; }
        public decimal OriginalQuantity { get; set; }
        public decimal OriginalValue { get; set; }

        /// <summary>
        /// Not named in LocalProps and not created here, so it stays null unless a caller fills it.
        /// </summary>
        public WarehouseDeliveryLight WarehouseDelivery { get; set; }
    }
}
