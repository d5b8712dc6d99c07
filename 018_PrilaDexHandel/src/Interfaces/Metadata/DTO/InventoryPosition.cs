/*
 * Models an inventory position as a data object whose properties are typed wrappers, each fetched
 * from the base class's GetProp by property name. Each getter also passes a factory lambda that
 * builds an empty simple wrapper, an empty collection wrapper or a dictionary wrapper carrying an
 * encoded relation string. The XmlElement attributes give the serialized element names, which here
 * equal the property names. An explicit cast turns an InventoryPositionLight into a full position
 * through its GetXSourceRow call.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Overridden members replace the BasePosition versions of the same properties, while the
    /// members declared virtual here are new and may be overridden again by subclasses.
    /// </summary>
    public class InventoryPosition : BasePosition
    {
        /// <summary>Element names of the position's properties (each the name of its property).</summary>
        public static class Props
        {
            /// <summary>
            /// Built with nameof, this constant follows any rename of Quantity, while the literal
            /// in Quantity's XmlElement attribute does not, so the two agree only while the name
            /// stays Quantity.
            /// </summary>
            public const string Quantity = nameof(InventoryPosition.Quantity);
        }

        /// <summary>
        /// Being explicit, this conversion never happens by implicit assignment; the result is
        /// whatever GetXSourceRow returns when asked for an InventoryPosition.
        /// </summary>
        public static explicit operator InventoryPosition(InventoryPositionLight inventoryPositionLight)
        {
            return inventoryPositionLight.GetXSourceRow<InventoryPosition>();
        }

        /// <summary>
        /// A fixed override of the base class's notification data name, the same string for every
        /// instance.
        /// </summary>
        public override string NotificationDataName => "MG";

        [XmlElement("AccountingPattern")]
        public override IDictionaryTypeWrapper<string> AccountingPattern
        {
            get
            {
                // The factory is a lambda rather than a built wrapper, so no wrapper is
                // constructed unless GetProp invokes it; its only argument is an encoded relation
                // string specific to this property.
                return GetProp<DictionaryTypeWrapper<string>>(nameof(AccountingPattern), () => new DictionaryTypeWrapper<string>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdJbnZlbnRvcnlBY2NvdW50aW5nUGF0dGVybic8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDxGaWx0ZXI+SXNBY3RpdmUgZXEgdHJ1ZTwvRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlRpdGxlPC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"));
            }
        }

        [XmlElement("ForeignCode")]
        public virtual IDictionaryTypeWrapper<String> ForeignCode
        {
            get
            {
                // String and string name the same type, so this wrapper has the same type as
                // AccountingPattern's and differs only in the relation string handed to its
                // constructor.
                return GetProp<DictionaryTypeWrapper<String>>(nameof(ForeignCode), () => new DictionaryTypeWrapper<String>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdGb3JlaWduQ29kZXMnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgICA8RmlsdGVyQnlSZWxhdGVkRmllbGRPblNlcnZlciBYUGF0aD0iLy4uLy4uL0NvbnRyYWN0b3JJZCIgU2VydmVyRmlsdGVyPSJDb250cmFjdG9ySWQgZXEgcmVsYXRlZC5JZCIgLz4NCiAgICA8RmlsdGVyPklzQWN0aXZlIGVxIHRydWU8L0ZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="));
            }
        }

        [XmlElement("IsNewDelivery")]
        public virtual ISimpleTypeWrapper<bool> IsNewDelivery
        {
            // Boolean wrappers are created without arguments, so any starting value comes from the
            // wrapper's own default.
            get { return GetProp<SimpleTypeWrapper<bool>>(nameof(IsNewDelivery), () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("IsSplitDelivery")]
        public virtual ISimpleTypeWrapper<bool> IsSplitDelivery
        {
            get { return GetProp<SimpleTypeWrapper<bool>>(nameof(IsSplitDelivery), () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("DeliveryName")]
        public virtual ISimpleTypeWrapper<string> DeliveryName
        {
            get { return GetProp<SimpleTypeWrapper<string>>(nameof(DeliveryName), () => new SimpleTypeWrapper<string>()); }
        }

        [XmlElement("DeliveryIdPW")]
        public virtual IDictionaryTypeWrapper<int> DeliveryIdPW
        {
            get
            {
                // Typed on int rather than string, unlike the other dictionary properties, so the
                // value it holds is an int; the relation string is again passed to the
                // constructor.
                return GetProp<DictionaryTypeWrapper<int>>(nameof(DeliveryIdPW),
                    () => new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdEZWxpdmVyeVBvc2l0aW9ucyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDwhLS08RmlsdGVyQnlSZWxhdGVkRmllbGQgWFBhdGg9Ii9CYXNlUG9zaXRpb24vUHJvZHVjdElkIj5Qcm9kdWN0SWQgZXEgcmVsYXRlZC5WYWx1ZTwvRmlsdGVyQnlSZWxhdGVkRmllbGQ+LS0+DQogICAgPEZpbHRlcj5Jc0FjdGl2ZSBlcSB0cnVlPC9GaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+U2hvcnRjdXQ8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4="));
            }
        }

        [XmlElement("IsApprovedProductValue")]
        public virtual ISimpleTypeWrapper<bool> IsApprovedProductValue
        {
            get { return GetProp<SimpleTypeWrapper<bool>>(nameof(IsApprovedProductValue), () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("UnitOfMeasurement")]
        public override IDictionaryTypeWrapper<string> UnitOfMeasurement
        {
            get
            {
                // Overrides the base class's unit of measurement with a dictionary wrapper built
                // from its own encoded relation string.
                return GetProp<DictionaryTypeWrapper<string>>(nameof(UnitOfMeasurement), () => new DictionaryTypeWrapper<string>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdVbml0c09mTWVhc3VyZSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDxGaWx0ZXJCeVJlbGF0ZWRGaWVsZE9uU2VydmVyIFhQYXRoPSIvQmFzZVBvc2l0aW9uL1Byb2R1Y3RJZCIgU2VydmVyRmlsdGVyPSJQcm9kdWN0SWQgZXEgcmVsYXRlZC5JZCIgLz4NCiAgICA8RmlsdGVyQnlSZWxhdGVkRmllbGRPblNlcnZlciBYUGF0aD0iL0Jhc2VQb3NpdGlvbi9Jc1NldCIgU2VydmVyRmlsdGVyPSJJc1NldCBlcSByZWxhdGVkLklkIiAvPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"));
            }
        }

        [XmlElement("PurchaseCost")]
        public virtual ISimpleTypeWrapper<decimal?> PurchaseCost
        {
            get
            {
                // decimal? lets this cost hold null, unlike Price, Value, Quantity and
                // ReleasedQuantity, which are non-nullable decimals.
                return GetProp<SimpleTypeWrapper<decimal?>>(nameof(PurchaseCost),
                    () => new SimpleTypeWrapper<decimal?>());
            }
        }

        [XmlElement("ReleasedQuantity")]
        public virtual ISimpleTypeWrapper<decimal> ReleasedQuantity
        {
            get
            {
                return GetProp<SimpleTypeWrapper<decimal>>(nameof(ReleasedQuantity),
                    () => new SimpleTypeWrapper<decimal>());
            }
        }

        /// <summary>
        /// The XmlArrayItem attribute names each item element Delivery and types it as Delivery.
        /// </summary>
        [XmlElement("Deliveries"), XmlArrayItem("Delivery", Type = typeof(Delivery))]
        public virtual ICollectionTypeWrapper Deliveries
        {
            // This GetProp overload also receives the item element name and item type, repeating
            // the XmlArrayItem attribute, so both places have to be kept in step when either
            // changes.
            get { return GetProp<CollectionTypeWrapper>(nameof(Deliveries), "Delivery", typeof(Delivery), () => new CollectionTypeWrapper()); }
        }

        [XmlElement("ReleasesDelivery"), XmlArrayItem("ReleaseDelivery", Type = typeof(ReleaseDelivery))]
        public virtual ICollectionTypeWrapper ReleasesDelivery
        {
            // Same pattern as Deliveries, with ReleaseDelivery as both the item element name and
            // the item type in the attribute and the GetProp call.
            get { return GetProp<CollectionTypeWrapper>(nameof(ReleasesDelivery), "ReleaseDelivery", typeof(ReleaseDelivery), () => new CollectionTypeWrapper()); }
        }

        [XmlElement("HasRelatedPriceChangeDocument")]
        public virtual ISimpleTypeWrapper<bool> HasRelatedPriceChangeDocument
        {
            get
            {
                return GetProp<SimpleTypeWrapper<bool>>(nameof(HasRelatedPriceChangeDocument),
                    () => new SimpleTypeWrapper<bool>());
            }
        }

        /// <summary>
        /// This is the property whose name Props.Quantity holds.
        /// </summary>
        [XmlElement("Quantity")]
        public override ISimpleTypeWrapper<decimal> Quantity
        {
            get { return GetProp<SimpleTypeWrapper<decimal>>(nameof(Quantity), () => new SimpleTypeWrapper<decimal>()); }
        }

        [XmlElement("Value")]
        public override ISimpleTypeWrapper<decimal> Value
        {
            get { return GetProp<SimpleTypeWrapper<decimal>>(nameof(Value), () => new SimpleTypeWrapper<decimal>()); }
        }

        [XmlElement("Price")]
        public override ISimpleTypeWrapper<decimal> Price
        {
            get { return GetProp<SimpleTypeWrapper<decimal>>(nameof(Price), () => new SimpleTypeWrapper<decimal>()); }
        }

        [XmlElement("ProductId")]
        public override ISimpleTypeWrapper<int> ProductId
        {
            get { return GetProp<SimpleTypeWrapper<int>>(nameof(ProductId), () => new SimpleTypeWrapper<int>()); }
        }

        [XmlElement("Description")]
        public override ISimpleTypeWrapper<string> Description
        {
            get { return GetProp<SimpleTypeWrapper<string>>(nameof(Description), () => new SimpleTypeWrapper<string>()); }
        }

        [XmlElement("TradePositionId")]
        public virtual ISimpleTypeWrapper<int> TradePositionId
        {
            // GetProp receives its key through nameof, while the XmlElement attribute holds a
            // literal, so renaming the property changes the key but leaves the serialized element
            // name as it was.
            get { return GetProp<SimpleTypeWrapper<int>>(nameof(TradePositionId), () => new SimpleTypeWrapper<int>()); }
        }

        [XmlElement("RelatedOrderPositionId")]
        public virtual ISimpleTypeWrapper<int> RelatedOrderPositionId
        {
            get
            {
                // Like TradePositionId, this int wrapper is created empty, so any starting value
                // comes from the wrapper's own default.
                return GetProp<SimpleTypeWrapper<int>>(nameof(RelatedOrderPositionId),
                    () => new SimpleTypeWrapper<int>());
            }
        }
    }
}
