/*
 * Describes one warehouse delivery for the metadata layer. It covers id, name, date, exhausted and
 * issued flags, price, stock and available quantities and values, a reservation flag, an inventory
 * id and a Guid. Each property has no setter and returns the wrapper that GetProp in the
 * ComplexTypeWrapper base returns for the property's name. A factory for an empty wrapper of the
 * property's type is passed along, and XmlElement gives each one the same name when serialized.
 * WarehouseDeliveryLight carries the same thirteen fields as plain values.
 */
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;
using System;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class WarehouseDelivery : ComplexTypeWrapper
    {
        /// <summary>
        /// Returns a constant; WarehouseStock does not override this member.
        /// </summary>
        public override string NotificationDataName { get { return "WD"; } }

        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id { get { return GetProp<SimpleTypeWrapper<int>>("Id", () => new SimpleTypeWrapper<int>()); } }

        [XmlElement("Name")]
        public virtual ISimpleTypeWrapper<string> Name { get { return GetProp<SimpleTypeWrapper<string>>("Name", () => new SimpleTypeWrapper<string>()); } }

        [XmlElement("Date")]
        public virtual ISimpleTypeWrapper<DateTime> Date { get { return GetProp<SimpleTypeWrapper<DateTime>>("Date", () => new SimpleTypeWrapper<DateTime>()); } }

        [XmlElement("IsExhausted")]
        public virtual ISimpleTypeWrapper<bool> IsExhausted { get { return GetProp<SimpleTypeWrapper<bool>>("IsExhausted", () => new SimpleTypeWrapper<bool>()); } }

        [XmlElement("IsIssued")]
        public virtual ISimpleTypeWrapper<bool> IsIssued { get { return GetProp<SimpleTypeWrapper<bool>>("IsIssued", () => new SimpleTypeWrapper<bool>()); } }

        /// <summary>
        /// Price and the four stock and available figures below are decimal, while WarehouseStock
        /// holds its quantities as double, so moving values between them converts the type.
        /// </summary>
        [XmlElement("Price")]
        public virtual ISimpleTypeWrapper<decimal> Price { get { return GetProp<SimpleTypeWrapper<decimal>>("Price", () => new SimpleTypeWrapper<decimal>()); } }

        [XmlElement("StockQuantity")]
        public virtual ISimpleTypeWrapper<decimal> StockQuantity { get { return GetProp<SimpleTypeWrapper<decimal>>("StockQuantity", () => new SimpleTypeWrapper<decimal>()); } }

        [XmlElement("StockValue")]
        public virtual ISimpleTypeWrapper<decimal> StockValue { get { return GetProp<SimpleTypeWrapper<decimal>>("StockValue", () => new SimpleTypeWrapper<decimal>()); } }

        [XmlElement("AvailableQuantity")]
        public virtual ISimpleTypeWrapper<decimal> AvailableQuantity { get { return GetProp<SimpleTypeWrapper<decimal>>("AvailableQuantity", () => new SimpleTypeWrapper<decimal>()); } }

        [XmlElement("AvailableValue")]
        public virtual ISimpleTypeWrapper<decimal> AvailableValue { get { return GetProp<SimpleTypeWrapper<decimal>>("AvailableValue", () => new SimpleTypeWrapper<decimal>()); } }

        [XmlElement("IsQuantitativeReservation")]
        public virtual ISimpleTypeWrapper<bool> IsQuantitativeReservation { get { return GetProp<SimpleTypeWrapper<bool>>("IsQuantitativeReservation", () => new SimpleTypeWrapper<bool>()); } }

        [XmlElement("InventoryId")]
        public virtual ISimpleTypeWrapper<int> InventoryId { get { return GetProp<SimpleTypeWrapper<int>>("InventoryId", () => new SimpleTypeWrapper<int>()); } }

        [XmlElement("Guid")]
        public virtual ISimpleTypeWrapper<Guid> Guid { get { return GetProp<SimpleTypeWrapper<Guid>>("Guid", () => new SimpleTypeWrapper<Guid>()); } }
    }
}
