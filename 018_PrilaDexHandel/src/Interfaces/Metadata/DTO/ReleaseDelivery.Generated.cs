/*
 * Exposes one release-delivery record as a ComplexTypeWrapper: each read-only, virtual property
 * fetches its value from the base class through GetProp under a string key, passing a factory that
 * builds an empty wrapper of the matching type. Scalar fields come back as ISimpleTypeWrapper
 * instances and Delivery as a nested Delivery wrapper, so callers read and change values through
 * the returned objects rather than through setters.
 */
using System;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public partial class ReleaseDelivery : ComplexTypeWrapper
    {
        /// <summary>
        /// The XmlElement name, the GetProp key and the property name are the same string, and the
        /// scalar names also appear in ReleaseDeliveryLight.Props, so renaming one place makes them
        /// disagree.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Id")]
        public virtual ISimpleTypeWrapper<System.Int32> Id
        {
            get => GetProp<SimpleTypeWrapper<System.Int32>>("Id", () => new SimpleTypeWrapper<System.Int32>());
        }

        [System.Xml.Serialization.XmlElement("PositionId")]
        public virtual ISimpleTypeWrapper<System.Int32> PositionId
        {
            get => GetProp<SimpleTypeWrapper<System.Int32>>("PositionId", () => new SimpleTypeWrapper<System.Int32>());
        }

        [System.Xml.Serialization.XmlElement("Quantity")]
        public virtual ISimpleTypeWrapper<System.Decimal> Quantity
        {
            get => GetProp<SimpleTypeWrapper<System.Decimal>>("Quantity", () => new SimpleTypeWrapper<System.Decimal>());
        }

        [System.Xml.Serialization.XmlElement("ReleaseDate")]
        public virtual ISimpleTypeWrapper<System.DateTime> ReleaseDate
        {
            get => GetProp<SimpleTypeWrapper<System.DateTime>>("ReleaseDate", () => new SimpleTypeWrapper<System.DateTime>());
        }

        [System.Xml.Serialization.XmlElement("Price")]
        public virtual ISimpleTypeWrapper<System.Decimal> Price
        {
            get => GetProp<SimpleTypeWrapper<System.Decimal>>("Price", () => new SimpleTypeWrapper<System.Decimal>());
        }

        [System.Xml.Serialization.XmlElement("CanReserve")]
        public virtual ISimpleTypeWrapper<System.Boolean> CanReserve
        {
            get => GetProp<SimpleTypeWrapper<System.Boolean>>("CanReserve", () => new SimpleTypeWrapper<System.Boolean>());
        }

        /// <summary>
        /// A nested complex wrapper rather than a simple one; AddReleaseDelivery fills it in a
        /// separate Set step.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Delivery")]
        public virtual Delivery Delivery
        {
            get => GetProp<Delivery>("Delivery", () => new Delivery());
        }


    }
}
