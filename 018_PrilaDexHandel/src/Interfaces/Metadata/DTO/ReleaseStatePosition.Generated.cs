/*
 * Wraps one position of a release-state document, the item type of ReleaseState.DocumentPositions.
 * Like the other wrappers here, every property is read-only and virtual. Each is fetched from the
 * ComplexTypeWrapper base through GetProp, with a key equal to its XmlElement name and a factory
 * that builds an empty wrapper of the matching type. Values are changed through the returned
 * wrapper objects, and nothing in this class checks one property against another.
 */
using System;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public partial class ReleaseStatePosition : ComplexTypeWrapper
    {
        /// <summary>
        /// Id and NodeId are separate Int32 wrappers under different keys; this class does not
        /// relate them.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Id")]
        public virtual ISimpleTypeWrapper<System.Int32> Id
        {
            get => GetProp<SimpleTypeWrapper<System.Int32>>("Id", () => new SimpleTypeWrapper<System.Int32>());
        }

        /// <summary>
        /// The type argument is int?, so this value can be absent, unlike the plain Int32 of Id,
        /// NodeId and ParentId; UserOrdinalNumber below is a string instead.
        /// </summary>
        [System.Xml.Serialization.XmlElement("OrdinalNumber")]
        public virtual ISimpleTypeWrapper<System.Nullable<System.Int32>> OrdinalNumber
        {
            get => GetProp<SimpleTypeWrapper<System.Nullable<System.Int32>>>("OrdinalNumber", () => new SimpleTypeWrapper<System.Nullable<System.Int32>>());
        }

        [System.Xml.Serialization.XmlElement("UserOrdinalNumber")]
        public virtual ISimpleTypeWrapper<System.String> UserOrdinalNumber
        {
            get => GetProp<SimpleTypeWrapper<System.String>>("UserOrdinalNumber", () => new SimpleTypeWrapper<System.String>());
        }

        [System.Xml.Serialization.XmlElement("NodeId")]
        public virtual ISimpleTypeWrapper<System.Int32> NodeId
        {
            get => GetProp<SimpleTypeWrapper<System.Int32>>("NodeId", () => new SimpleTypeWrapper<System.Int32>());
        }

        [System.Xml.Serialization.XmlElement("ParentId")]
        public virtual ISimpleTypeWrapper<System.Int32> ParentId
        {
            get => GetProp<SimpleTypeWrapper<System.Int32>>("ParentId", () => new SimpleTypeWrapper<System.Int32>());
        }

        /// <summary>
        /// IsSet and IsElementOfSet are two independent Boolean wrappers; this class keeps them
        /// consistent neither with each other nor with ParentId.
        /// </summary>
        [System.Xml.Serialization.XmlElement("IsSet")]
        public virtual ISimpleTypeWrapper<System.Boolean> IsSet
        {
            get => GetProp<SimpleTypeWrapper<System.Boolean>>("IsSet", () => new SimpleTypeWrapper<System.Boolean>());
        }

        [System.Xml.Serialization.XmlElement("IsElementOfSet")]
        public virtual ISimpleTypeWrapper<System.Boolean> IsElementOfSet
        {
            get => GetProp<SimpleTypeWrapper<System.Boolean>>("IsElementOfSet", () => new SimpleTypeWrapper<System.Boolean>());
        }

        [System.Xml.Serialization.XmlElement("ProductShortcut")]
        public virtual ISimpleTypeWrapper<System.String> ProductShortcut
        {
            get => GetProp<SimpleTypeWrapper<System.String>>("ProductShortcut", () => new SimpleTypeWrapper<System.String>());
        }

        [System.Xml.Serialization.XmlElement("Description")]
        public virtual ISimpleTypeWrapper<System.String> Description
        {
            get => GetProp<SimpleTypeWrapper<System.String>>("Description", () => new SimpleTypeWrapper<System.String>());
        }

        [System.Xml.Serialization.XmlElement("UnitOfMeasurement")]
        public virtual ISimpleTypeWrapper<System.String> UnitOfMeasurement
        {
            get => GetProp<SimpleTypeWrapper<System.String>>("UnitOfMeasurement", () => new SimpleTypeWrapper<System.String>());
        }

        /// <summary>
        /// Quantity and QuantityOnSaleDocuments wrap plain decimals. QuantityOnInventoryDocuments
        /// below wraps decimal?, so only that quantity can carry no value.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Quantity")]
        public virtual ISimpleTypeWrapper<System.Decimal> Quantity
        {
            get => GetProp<SimpleTypeWrapper<System.Decimal>>("Quantity", () => new SimpleTypeWrapper<System.Decimal>());
        }

        [System.Xml.Serialization.XmlElement("QuantityOnSaleDocuments")]
        public virtual ISimpleTypeWrapper<System.Decimal> QuantityOnSaleDocuments
        {
            get => GetProp<SimpleTypeWrapper<System.Decimal>>("QuantityOnSaleDocuments", () => new SimpleTypeWrapper<System.Decimal>());
        }

        [System.Xml.Serialization.XmlElement("QuantityOnInventoryDocuments")]
        public virtual ISimpleTypeWrapper<System.Nullable<System.Decimal>> QuantityOnInventoryDocuments
        {
            get => GetProp<SimpleTypeWrapper<System.Nullable<System.Decimal>>>("QuantityOnInventoryDocuments", () => new SimpleTypeWrapper<System.Nullable<System.Decimal>>());
        }

        /// <summary>
        /// Plain decimal wrapper; this class applies no rounding or currency handling.
        /// </summary>
        [System.Xml.Serialization.XmlElement("SettledValueGross")]
        public virtual ISimpleTypeWrapper<System.Decimal> SettledValueGross
        {
            get => GetProp<SimpleTypeWrapper<System.Decimal>>("SettledValueGross", () => new SimpleTypeWrapper<System.Decimal>());
        }

        /// <summary>
        /// Shares its name with the ReleaseState class, so inside ReleaseStatePosition the simple
        /// name ReleaseState in an expression refers to this property, not to that type.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ReleaseState")]
        public virtual ISimpleTypeWrapper<System.String> ReleaseState
        {
            get => GetProp<SimpleTypeWrapper<System.String>>("ReleaseState", () => new SimpleTypeWrapper<System.String>());
        }


    }
}
