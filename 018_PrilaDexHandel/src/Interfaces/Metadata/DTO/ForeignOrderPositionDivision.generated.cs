/*
 * Wraps one foreign-order position split as an XML-serializable complex type. Each property getter
 * reads its value from the base class through GetProp, passing a key equal to its XmlElement name
 * and a factory that builds an empty wrapper. Scalar fields come back as typed simple wrappers,
 * the original position as a nested complex object, and the resulting split positions as an
 * untyped collection wrapper.
 */
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;
using System.Xml.Serialization;


namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ForeignOrderPositionDivision : ComplexTypeWrapper
    {

        [XmlElement("Currency")]
        public virtual ISimpleTypeWrapper<string> Currency
        {
            // There is no setter, so this property can't be reassigned; the key passed to GetProp
            // is the same string as the XmlElement name above.
            get { return GetProp<SimpleTypeWrapper<string>>("Currency", () => new SimpleTypeWrapper<string>()); }
        }

        [XmlElement("IsGrossPrice")]
        public virtual ISimpleTypeWrapper<bool> IsGrossPrice
        {
            get { return GetProp<SimpleTypeWrapper<bool>>("IsGrossPrice", () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("IsSummativeVat")]
        public virtual ISimpleTypeWrapper<bool> IsSummativeVat
        {
            get { return GetProp<SimpleTypeWrapper<bool>>("IsSummativeVat", () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("LargestPositionValue")]
        public virtual ISimpleTypeWrapper<decimal> LargestPositionValue
        {
            get { return GetProp<SimpleTypeWrapper<decimal>>("LargestPositionValue", () => new SimpleTypeWrapper<decimal>()); }
        }

        [XmlElement("LargestPositionOrdinalNumber")]
        public virtual ISimpleTypeWrapper<int> LargestPositionOrdinalNumber
        {
            get { return GetProp<SimpleTypeWrapper<int>>("LargestPositionOrdinalNumber", () => new SimpleTypeWrapper<int>()); }
        }

        [XmlElement("NumberOfItemsAfterSplit")]
        public virtual ISimpleTypeWrapper<int?> NumberOfItemsAfterSplit
        {
            // This wraps int? rather than int, so unlike LargestPositionOrdinalNumber it can hold
            // no value at all.
            get { return GetProp<SimpleTypeWrapper<int?>>("NumberOfItemsAfterSplit", () => new SimpleTypeWrapper<int?>()); }
        }

        [XmlElement("PropSplitAdvance")]
        public virtual ISimpleTypeWrapper<bool> PropSplitAdvance
        {
            get { return GetProp<SimpleTypeWrapper<bool>>("PropSplitAdvance", () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("OriginalPosition")]
        public virtual ForeignOrderPositionDivisionPosition OriginalPosition
        {
            // The generic argument is inferred from the factory, so this returns a
            // ForeignOrderPositionDivisionPosition rather than a simple wrapper.
            get { return GetProp("OriginalPosition", () => new ForeignOrderPositionDivisionPosition()); }
        }

        [XmlElement("ForeignOrderDivisionPositions")]
        [XmlArrayItem("ForeignOrderPositionDivisionPosition", typeof(ForeignOrderPositionDivisionPosition))]
        public virtual ICollectionTypeWrapper ForeignOrderDivisionPositions
        {
            // This GetProp overload also takes the item element name and item type from the
            // XmlArrayItem attribute, since the ICollectionTypeWrapper return type carries no
            // element type of its own.
            get { return GetProp<CollectionTypeWrapper>("ForeignOrderDivisionPositions", "ForeignOrderPositionDivisionPosition", typeof(ForeignOrderPositionDivisionPosition), () => new CollectionTypeWrapper()); }
        }

    }
}
