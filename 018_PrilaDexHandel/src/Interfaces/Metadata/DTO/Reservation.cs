/*
 * Describes one reservation of a document position as a ComplexTypeWrapper. Each scalar value is a
 * SimpleTypeWrapper fetched through GetProp by a string key. The delivery settlements are a
 * CollectionTypeWrapper of DeliverySettlement items. The static Descriptor ties this type to
 * BasePositionDetail, and every accessor is virtual, so a derived type can replace any of them.
 */
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
namespace PrilaDex.Handel.Interfaces.Metadata.DTO {

    public class Reservation : ComplexTypeWrapper {
        /// <summary>
        /// Built once when the type is initialized from the BasePositionDetail and Reservation
        /// types, and being static readonly it is shared by every instance.
        /// </summary>
        public static readonly DTODescriptor Descriptor = DTODescriptor.OfItems(typeof(BasePositionDetail), typeof(Reservation));


        /// <summary>
        /// Each key passed to GetProp is the same text as the XmlElement name above it, and
        /// renaming one without the other lets them drift apart, because both are plain strings.
        /// </summary>
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id => GetProp(
            "Id",
            () => new SimpleTypeWrapper<int>()
        );

        [XmlElement("PositionId")]
        public virtual ISimpleTypeWrapper<int> PositionId => GetProp(
            "PositionId",
            () => new SimpleTypeWrapper<int>()
        );

        [XmlElement("NodeId")]
        public virtual ISimpleTypeWrapper<int> NodeId => GetProp(
            "NodeId",
            () => new SimpleTypeWrapper<int>()
        );

        [XmlElement("AvailableQuantity")]
        public virtual ISimpleTypeWrapper<decimal> AvailableQuantity => GetProp(
            "AvailableQuantity",
            () => new SimpleTypeWrapper<decimal>()
        );

        [XmlElement("ReservedQuantity")]
        public virtual ISimpleTypeWrapper<decimal> ReservedQuantity => GetProp(
            "ReservedQuantity",
            () => new SimpleTypeWrapper<decimal>()
        );

        [XmlElement("ReservedQuantityAuxiliary")]
        public virtual ISimpleTypeWrapper<decimal> ReservedQuantityAuxiliary => GetProp(
            "ReservedQuantityAuxiliary",
            () => new SimpleTypeWrapper<decimal>()
        );

        [XmlElement("RealizedReservedQuantity")]
        public virtual ISimpleTypeWrapper<decimal> RealizedReservedQuantity => GetProp(
            "RealizedReservedQuantity",
            () => new SimpleTypeWrapper<decimal>()
        );

        [XmlElement("CanReserved")]
        public virtual ISimpleTypeWrapper<bool> CanReserved => GetProp(
            "CanReserved",
            () => new SimpleTypeWrapper<bool>()
        );

        [XmlElement("NoEditOfSet")]
        public virtual ISimpleTypeWrapper<bool> NoEditOfSet => GetProp(
            "NoEditOfSet",
            () => new SimpleTypeWrapper<bool>()
        );

        [XmlElement("InventoryId")]
        public virtual ISimpleTypeWrapper<int> InventoryId => GetProp(
            "InventoryId",
            () => new SimpleTypeWrapper<int>()
        );

        [XmlElement("InventoryName")]
        public virtual ISimpleTypeWrapper<string> InventoryName => GetProp(
            "InventoryName",
            () => new SimpleTypeWrapper<string>()
        );

        /// <summary>
        /// XmlElement names the collection and XmlArrayItem names each entry. GetProp receives the
        /// same pair of names plus the DeliverySettlement item type, and the lambda supplies an
        /// empty CollectionTypeWrapper.
        /// </summary>
        [XmlElement("DeliverySettlements")]
        [XmlArrayItem("DeliverySettlement", typeof(DeliverySettlement))]
        public virtual ICollectionTypeWrapper DeliverySettlements => GetProp(
            "DeliverySettlements", "DeliverySettlement", typeof(DeliverySettlement),
            () => new CollectionTypeWrapper()
        );
    }
}
