/*
 * Describes one trade position row, keyed by TradePositionId, with product data, a Quantity, a
 * RemainingQuantity and an IsSelected flag, as a metadata wrapper type. Each property is read-only
 * and returns an ISimpleTypeWrapper from the inherited GetProp. The getter passes the property's
 * nameof string as the key, plus a lambda that builds a new empty SimpleTypeWrapper of the
 * matching type. Each XmlElement name equals its property name, so the XML element names and the
 * GetProp keys agree. PositionsRemainingQuantity holds these rows as its Positions items, and
 * PositionRemainingQuantityLight carries the same eleven fields as plain values.
 */
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Tools;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class PositionRemainingQuantity : ComplexTypeWrapper
    {
        /// <summary>
        /// IsSelected.
        /// </summary>
        [XmlElement("IsSelected")]
        public virtual ISimpleTypeWrapper<bool> IsSelected
        {
            // The getter keeps no field of its own and passes a lambda rather than a built
            // wrapper, so GetProp decides whether a new SimpleTypeWrapper is created.
            get { return GetProp(nameof(IsSelected), () => new SimpleTypeWrapper<bool>()); }
        }

        /// <summary>
        /// TradePositionId.
        /// </summary>
        [XmlElement("TradePositionId")]
        public virtual ISimpleTypeWrapper<int> TradePositionId
        {
            get { return GetProp(nameof(TradePositionId), () => new SimpleTypeWrapper<int>()); }
        }

        /// <summary>
        /// OrdinalNumber.
        /// </summary>
        [XmlElement("OrdinalNumber")]
        public virtual ISimpleTypeWrapper<int> OrdinalNumber
        {
            get { return GetProp(nameof(OrdinalNumber), () => new SimpleTypeWrapper<int>()); }
        }

        /// <summary>
        /// UserOrdinalNumber.
        /// </summary>
        [XmlElement("UserOrdinalNumber")]
        public virtual ISimpleTypeWrapper<string> UserOrdinalNumber
        {
            // Its type is string, while OrdinalNumber is an int wrapper, so the two ordinal
            // properties are not interchangeable.
            get { return GetProp(nameof(UserOrdinalNumber), () => new SimpleTypeWrapper<string>()); }
        }

        /// <summary>
        /// ProductId.
        /// </summary>
        [XmlElement("ProductId")]
        public virtual ISimpleTypeWrapper<int> ProductId
        {
            get { return GetProp(nameof(ProductId), () => new SimpleTypeWrapper<int>()); }
        }

        /// <summary>
        /// ProductCode.
        /// </summary>
        [XmlElement("ProductCode")]
        public virtual ISimpleTypeWrapper<string> ProductCode
        {
            get { return GetProp(nameof(ProductCode), () => new SimpleTypeWrapper<string>()); }
        }

        /// <summary>
        /// Description.
        /// </summary>
        [XmlElement("Description")]
        public virtual ISimpleTypeWrapper<string> Description
        {
            get { return GetProp(nameof(Description), () => new SimpleTypeWrapper<string>()); }
        }

        /// <summary>
        /// UnitOfMeasurement.
        /// </summary>
        [XmlElement("UnitOfMeasurement")]
        public virtual ISimpleTypeWrapper<string> UnitOfMeasurement
        {
            get { return GetProp(nameof(UnitOfMeasurement), () => new SimpleTypeWrapper<string>()); }
        }

        /// <summary>
        /// ConversionFactorUoM.
        /// </summary>
        [XmlElement("ConversionFactorUoM")]
        public virtual ISimpleTypeWrapper<decimal> ConversionFactorUoM
        {
            // ConversionFactorUoM, Quantity and RemainingQuantity use decimal wrappers, so
            // fractional amounts keep exact base-ten values.
            get { return GetProp(nameof(ConversionFactorUoM), () => new SimpleTypeWrapper<decimal>()); }
        }

        /// <summary>
        /// Quantity.
        /// </summary>
        [XmlElement("Quantity")]
        public virtual ISimpleTypeWrapper<decimal> Quantity
        {
            get { return GetProp(nameof(Quantity), () => new SimpleTypeWrapper<decimal>()); }
        }

        /// <summary>
        /// RemainingQuantity.
        /// </summary>
        [XmlElement("RemainingQuantity")]
        public virtual ISimpleTypeWrapper<decimal> RemainingQuantity
        {
            // RemainingQuantity sits beside Quantity as a separate decimal wrapper, and nothing in
            // this type ties one value to the other.
            get { return GetProp(nameof(RemainingQuantity), () => new SimpleTypeWrapper<decimal>()); }
        }
    }
}
