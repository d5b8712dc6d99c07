/*
 * Describes warehouse stock for a product for the metadata layer. It holds MagId, MagCode and
 * MagName, a product id, stock without and with reservations, the reserved amount and a department
 * flag. Each getter returns the wrapper that GetProp in the base supplies for the property's name,
 * passing a factory that builds an empty wrapper of that type. XmlElement serializes it under the
 * same name. Unlike WarehouseDelivery, this class does not override NotificationDataName.
 * WarehouseStockLight mirrors the same nine fields as plain values.
 */
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class WarehouseStock : ComplexTypeWrapper
    {

        /// <summary>
        /// The GetProp key, the XmlElement name and the property name match for each member, so a
        /// rename must change all three.
        /// </summary>
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id { get { return GetProp<SimpleTypeWrapper<int>>("Id", () => new SimpleTypeWrapper<int>()); } }

        [XmlElement("MagId")]
        public virtual ISimpleTypeWrapper<int> MagId { get { return GetProp<SimpleTypeWrapper<int>>("MagId", () => new SimpleTypeWrapper<int>()); } }

        [XmlElement("MagCode")]
        public virtual ISimpleTypeWrapper<string> MagCode { get { return GetProp<SimpleTypeWrapper<string>>("MagCode", () => new SimpleTypeWrapper<string>()); } }

        [XmlElement("MagName")]
        public virtual ISimpleTypeWrapper<string> MagName { get { return GetProp<SimpleTypeWrapper<string>>("MagName", () => new SimpleTypeWrapper<string>()); } }

        [XmlElement("ProductId")]
        public virtual ISimpleTypeWrapper<int> ProductId { get { return GetProp<SimpleTypeWrapper<int>>("ProductId", () => new SimpleTypeWrapper<int>()); } }

        /// <summary>
        /// The three stock figures are separate doubles; nothing here derives one from the others,
        /// so whoever fills them decides whether they agree.
        /// </summary>
        [XmlElement("StockWithoutReservations")]
        public virtual ISimpleTypeWrapper<double> StockWithoutReservations { get { return GetProp<SimpleTypeWrapper<double>>("StockWithoutReservations", () => new SimpleTypeWrapper<double>()); } }

        [XmlElement("StockReservations")]
        public virtual ISimpleTypeWrapper<double> StockReservations { get { return GetProp<SimpleTypeWrapper<double>>("StockReservations", () => new SimpleTypeWrapper<double>()); } }

        [XmlElement("StockWithReservations")]
        public virtual ISimpleTypeWrapper<double> StockWithReservations { get { return GetProp<SimpleTypeWrapper<double>>("StockWithReservations", () => new SimpleTypeWrapper<double>()); } }

        [XmlElement("IsDepartment")]
        public virtual ISimpleTypeWrapper<bool> IsDepartment { get { return GetProp<SimpleTypeWrapper<bool>>("IsDepartment", () => new SimpleTypeWrapper<bool>()); } }
    }
}
