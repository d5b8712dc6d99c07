/*
 * Defines a data shape whose fields are XML-serialisable wrapper objects rather than plain values.
 * Every property getter asks the base class method GetProp for the entry stored under the
 * property's own name. It hands GetProp a factory that builds an empty SimpleTypeWrapper or
 * CollectionTypeWrapper of the matching type. The scalar fields hold string, int, nullable int,
 * short, decimal and bool values, and the two collection fields hold Delivery and ProductDelivery
 * items.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Every property is virtual and has only a getter, so callers read or change a value through
    /// the wrapper they get back instead of assigning a new one, and a subclass may override any
    /// getter.
    /// </summary>
    public class PositionDeliveryDetail : ComplexTypeWrapper
    {
        /// <summary>
        /// The XmlElement name equals the C# property name on this and every other member, and
        /// nameof keeps the GetProp key equal to the property name. Renaming a property therefore
        /// changes its GetProp key, but its XML element name stays the same until the attribute
        /// string is edited as well.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Shortcut")]
        public virtual ISimpleTypeWrapper<string> Shortcut { get { return GetProp<SimpleTypeWrapper<string>>(nameof(Shortcut), () => new SimpleTypeWrapper<string>()); } }
        [System.Xml.Serialization.XmlElement("Name")]
        public virtual ISimpleTypeWrapper<string> Name { get { return GetProp<SimpleTypeWrapper<string>>(nameof(Name), () => new SimpleTypeWrapper<string>()); } }
        [System.Xml.Serialization.XmlElement("ProductId")]
        public virtual ISimpleTypeWrapper<int> ProductId { get { return GetProp<SimpleTypeWrapper<int>>(nameof(ProductId), () => new SimpleTypeWrapper<int>()); } }
        [System.Xml.Serialization.XmlElement("PositionId")]
        public virtual ISimpleTypeWrapper<int> PositionId { get { return GetProp<SimpleTypeWrapper<int>>(nameof(PositionId), () => new SimpleTypeWrapper<int>()); } }
        [System.Xml.Serialization.XmlElement("PositionNodeId")]
        public virtual ISimpleTypeWrapper<int> PositionNodeId { get { return GetProp<SimpleTypeWrapper<int>>(nameof(PositionNodeId), () => new SimpleTypeWrapper<int>()); } }
        [System.Xml.Serialization.XmlElement("SettlementMethod")]
        public virtual ISimpleTypeWrapper<string> SettlementMethod { get { return GetProp<SimpleTypeWrapper<string>>(nameof(SettlementMethod), () => new SimpleTypeWrapper<string>()); } }
        [System.Xml.Serialization.XmlElement("EvidenceUnitOfMeasurment")]
        public virtual ISimpleTypeWrapper<string> EvidenceUnitOfMeasurment { get { return GetProp<SimpleTypeWrapper<string>>(nameof(EvidenceUnitOfMeasurment), () => new SimpleTypeWrapper<string>()); } }
        [System.Xml.Serialization.XmlElement("UnitOfMeasurment")]
        public virtual ISimpleTypeWrapper<string> UnitOfMeasurment { get { return GetProp<SimpleTypeWrapper<string>>(nameof(UnitOfMeasurment), () => new SimpleTypeWrapper<string>()); } }
        /// <summary>
        /// The two decimal fields, ConversionFactorUoM and PositionQuantity, use decimal rather
        /// than a floating type, so stored values keep exact decimal digits.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ConversionFactorUoM")]
        public virtual ISimpleTypeWrapper<decimal> ConversionFactorUoM { get { return GetProp<SimpleTypeWrapper<decimal>>(nameof(ConversionFactorUoM), () => new SimpleTypeWrapper<decimal>()); } }
        [System.Xml.Serialization.XmlElement("PositionQuantity")]
        public virtual ISimpleTypeWrapper<decimal> PositionQuantity { get { return GetProp<SimpleTypeWrapper<decimal>>(nameof(PositionQuantity), () => new SimpleTypeWrapper<decimal>()); } }
        [System.Xml.Serialization.XmlElement("IsNewDelivery")]
        public virtual ISimpleTypeWrapper<bool> IsNewDelivery { get { return GetProp<SimpleTypeWrapper<bool>>(nameof(IsNewDelivery), () => new SimpleTypeWrapper<bool>()); } }
        [System.Xml.Serialization.XmlElement("IsSet")]
        public virtual ISimpleTypeWrapper<bool> IsSet { get { return GetProp<SimpleTypeWrapper<bool>>(nameof(IsSet), () => new SimpleTypeWrapper<bool>()); } }
        [System.Xml.Serialization.XmlElement("Country")]
        public virtual ISimpleTypeWrapper<int> Country { get { return GetProp<SimpleTypeWrapper<int>>(nameof(Country), () => new SimpleTypeWrapper<int>()); } }
        /// <summary>
        /// For collections, GetProp also receives the item element name and item type, here
        /// "Delivery" and typeof(Delivery). These repeat the XmlArrayItem attribute above, so a
        /// change to one must be made to the other.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Deliveries")]
        [System.Xml.Serialization.XmlArrayItem("Delivery", typeof(Delivery))]
        public virtual ICollectionTypeWrapper Deliveries { get { return GetProp<CollectionTypeWrapper>(nameof(Deliveries), "Delivery", typeof(Delivery), () => new CollectionTypeWrapper()); } }
        /// <summary>
        /// Uses the same pattern as Deliveries, with "ProductDelivery" and typeof(ProductDelivery)
        /// passed both to GetProp and to XmlArrayItem.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ExistingProductDeliveries")]
        [System.Xml.Serialization.XmlArrayItem("ProductDelivery", typeof(ProductDelivery))]
        public virtual ICollectionTypeWrapper ExistingProductDeliveries { get { return GetProp<CollectionTypeWrapper>(nameof(ExistingProductDeliveries), "ProductDelivery", typeof(ProductDelivery), () => new CollectionTypeWrapper()); } }
        [System.Xml.Serialization.XmlElement("InventoryId")]
        public virtual ISimpleTypeWrapper<int> InventoryId { get { return GetProp<SimpleTypeWrapper<int>>(nameof(InventoryId), () => new SimpleTypeWrapper<int>()); } }
        /// <summary>
        /// ContractorId is the only nullable scalar here, so its wrapper can carry null where the
        /// other int fields always carry a number.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ContractorId")]
        public virtual ISimpleTypeWrapper<int?> ContractorId { get { return GetProp<SimpleTypeWrapper<int?>>(nameof(ContractorId), () => new SimpleTypeWrapper<int?>()); } }
        /// <summary>
        /// BaseType is typed as short, and the matching property in PositionDeliveryDetailLight is
        /// also short; changing the type here means changing it there as well.
        /// </summary>
        [System.Xml.Serialization.XmlElement("BaseType")]
        public virtual ISimpleTypeWrapper<short> BaseType { get { return GetProp<SimpleTypeWrapper<short>>(nameof(BaseType), () => new SimpleTypeWrapper<short>()); } }
        [System.Xml.Serialization.XmlElement("IsIssued")]
        public virtual ISimpleTypeWrapper<bool> IsIssued { get { return GetProp<SimpleTypeWrapper<bool>>(nameof(IsIssued), () => new SimpleTypeWrapper<bool>()); } }
        [System.Xml.Serialization.XmlElement("IsCorrectedPosition")]
        public virtual ISimpleTypeWrapper<bool> IsCorrectedPosition { get { return GetProp<SimpleTypeWrapper<bool>>(nameof(IsCorrectedPosition), () => new SimpleTypeWrapper<bool>()); } }
        [System.Xml.Serialization.XmlElement("HasRelatedTradeDocuments")]
        public virtual ISimpleTypeWrapper<bool> HasRelatedTradeDocuments { get { return GetProp<SimpleTypeWrapper<bool>>(nameof(HasRelatedTradeDocuments), () => new SimpleTypeWrapper<bool>()); } }
        [System.Xml.Serialization.XmlElement("ShowExhaustedDeliveries")]
        public virtual ISimpleTypeWrapper<bool> ShowExhaustedDeliveries { get { return GetProp<SimpleTypeWrapper<bool>>(nameof(ShowExhaustedDeliveries), () => new SimpleTypeWrapper<bool>()); } }
    }
}
