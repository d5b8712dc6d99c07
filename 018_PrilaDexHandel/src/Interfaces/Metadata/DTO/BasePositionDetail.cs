/*
 * Describes one position detail as a set of typed, XML-mapped values held by the
 * ComplexTypeWrapper base. Every property is get-only and follows one pattern: the getter calls
 * the inherited GetProp with a string key and a factory lambda that constructs the matching
 * wrapper. Scalar fields use SimpleTypeWrapper of Int32, String, Boolean, Decimal or DateTime. One
 * field uses a DictionaryTypeWrapper, and five fields use CollectionTypeWrapper lists of
 * Reservation, ReservationDelivery, Release, ReleaseDelivery and BasePositionDetailRealization
 * items. How values are stored, cached or filled is decided by GetProp in the base class, not
 * here.
 */
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;
using System;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Declares no fields or constructors of its own, so all state goes through the base class
    /// GetProp calls. The properties are virtual, so a subclass can override any of them with a
    /// different getter.
    /// </summary>
    public class BasePositionDetail : ComplexTypeWrapper
    {
        /// <summary>
        /// Shared by all instances and named after the class through nameof, so renaming the class
        /// also changes the descriptor's name.
        /// </summary>
        public static readonly DTODescriptor Descriptor = new DTODescriptor(nameof(BasePositionDetail));

        /// <summary>
        /// In every scalar property the GetProp key repeats the XmlElement name and the property
        /// name. A rename has to change all three strings together, or the serialized element and
        /// the stored key will no longer match.
        /// </summary>
        [XmlElement("PositionDocumentType")]
        public virtual ISimpleTypeWrapper<Int32> PositionDocumentType
        {
            get
            {
                // The lambda is passed to GetProp rather than run here, so this getter does not
                // itself construct a wrapper on every read.
                return GetProp("PositionDocumentType", () => new SimpleTypeWrapper<Int32>());
            }
        }

        [XmlElement("Shortcut")]
        public virtual ISimpleTypeWrapper<String> Shortcut
        {
            get
            {
                return GetProp("Shortcut", () => new SimpleTypeWrapper<String>());
            }
        }
        [XmlElement("Name")]
        public virtual ISimpleTypeWrapper<String> Name
        {
            get
            {
                return GetProp("Name", () => new SimpleTypeWrapper<String>());
            }
        }
        [XmlElement("ProductId")]
        public virtual ISimpleTypeWrapper<Int32> ProductId
        {
            get
            {
                return GetProp("ProductId", () => new SimpleTypeWrapper<Int32>());
            }
        }
        [XmlElement("PositionId")]
        public virtual ISimpleTypeWrapper<Int32> PositionId
        {
            get
            {
                return GetProp("PositionId", () => new SimpleTypeWrapper<Int32>());
            }
        }
        [XmlElement("PositionNodeId")]
        public virtual ISimpleTypeWrapper<Int32> PositionNodeId
        {
            get
            {
                return GetProp("PositionNodeId", () => new SimpleTypeWrapper<Int32>());
            }
        }
        [XmlElement("DocumentDepartmentId")]
        public virtual ISimpleTypeWrapper<Int32> DocumentDepartmentId
        {
            get
            {
                return GetProp("DocumentDepartmentId", () => new SimpleTypeWrapper<Int32>());
            }
        }
        /// <summary>
        /// Boolean flags up to NoEditOfSet use the same key-and-factory pattern, with
        /// SimpleTypeWrapper&lt;Boolean&gt; as the value wrapper.
        /// </summary>
        [XmlElement("IsCreatedFromForeignOrder")]
        public virtual ISimpleTypeWrapper<Boolean> IsCreatedFromForeignOrder
        {
            get
            {
                return GetProp("IsCreatedFromForeignOrder", () => new SimpleTypeWrapper<Boolean>());
            }
        }
        [XmlElement("HasSettelmentDeliveryReservation")]
        public virtual ISimpleTypeWrapper<Boolean> HasSettelmentDeliveryReservation
        {
            get
            {
                return GetProp("HasSettelmentDeliveryReservation", () => new SimpleTypeWrapper<Boolean>());
            }
        }

        [XmlElement("IsForeignOrderPosition")]
        public virtual ISimpleTypeWrapper<Boolean> IsForeignOrderPosition
        {
            get
            {
                return GetProp("IsForeignOrderPosition", () => new SimpleTypeWrapper<Boolean>());
            }
        }
        [XmlElement("IsInventoryPosition")]
        public virtual ISimpleTypeWrapper<Boolean> IsInventoryPosition
        {
            get
            {
                return GetProp("IsInventoryPosition", () => new SimpleTypeWrapper<Boolean>());
            }
        }
        [XmlElement("HasRelatedTradeDocuments")]
        public virtual ISimpleTypeWrapper<Boolean> HasRelatedTradeDocuments
        {
            get
            {
                return GetProp("HasRelatedTradeDocuments", () => new SimpleTypeWrapper<Boolean>());
            }
        }
        /// <summary>
        /// This is the only property typed as IDictionaryTypeWrapper rather than
        /// ISimpleTypeWrapper, although its value type is still Int32.
        /// </summary>
        [XmlElement("ReservationType")]
        public virtual IDictionaryTypeWrapper<Int32> ReservationType
        {
            get
            {
                // This is the only factory that passes an argument: a fixed encoded string literal
                // handed unchanged to the DictionaryTypeWrapper constructor. Edit it only as a
                // whole encoded value, since the constructor receives it as one literal.
                return GetProp("ReservationType", () => new DictionaryTypeWrapper<Int32>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdSZXNlcnZhdGlvblR5cGVzJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+U2hvcnRjdXQ8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4="));
            }
        }

        [XmlElement("SettlementMethod")]
        public virtual ISimpleTypeWrapper<String> SettlementMethod
        {
            get
            {
                return GetProp("SettlementMethod", () => new SimpleTypeWrapper<String>());
            }
        }
        [XmlElement("EvidenceUnitOfMeasurment")]
        public virtual ISimpleTypeWrapper<String> EvidenceUnitOfMeasurment
        {
            get
            {
                return GetProp("EvidenceUnitOfMeasurment", () => new SimpleTypeWrapper<String>());
            }
        }
        [XmlElement("UnitOfMeasurment")]
        public virtual ISimpleTypeWrapper<String> UnitOfMeasurment
        {
            get
            {
                return GetProp("UnitOfMeasurment", () => new SimpleTypeWrapper<String>());
            }
        }
        /// <summary>
        /// Both this property and PositionQuantity are Decimal wrappers rather than Int32, so they
        /// can hold fractional values.
        /// </summary>
        [XmlElement("ConversionFactorUoM")]
        public virtual ISimpleTypeWrapper<Decimal> ConversionFactorUoM
        {
            get
            {
                return GetProp("ConversionFactorUoM", () => new SimpleTypeWrapper<Decimal>());
            }
        }
        [XmlElement("PositionQuantity")]
        public virtual ISimpleTypeWrapper<Decimal> PositionQuantity
        {
            get
            {
                return GetProp("PositionQuantity", () => new SimpleTypeWrapper<Decimal>());
            }
        }
        [XmlElement("IsSet")]
        public virtual ISimpleTypeWrapper<Boolean> IsSet
        {
            get
            {
                return GetProp("IsSet", () => new SimpleTypeWrapper<Boolean>());
            }
        }

        [XmlElement("NoEditOfSet")]
        public virtual ISimpleTypeWrapper<Boolean> NoEditOfSet
        {
            get
            {
                return GetProp("NoEditOfSet", () => new SimpleTypeWrapper<Boolean>());
            }
        }
        /// <summary>
        /// This is the only DateTime-typed value on the class and follows the same pattern as the
        /// scalar fields.
        /// </summary>
        [XmlElement("DocumentOperationDate")]
        public virtual ISimpleTypeWrapper<DateTime> DocumentOperationDate
        {
            get
            {
                return GetProp("DocumentOperationDate", () => new SimpleTypeWrapper<DateTime>());
            }
        }  
        [XmlElement("IsIssued")]
        public virtual ISimpleTypeWrapper<Boolean> IsIssued
        {
            get
            {
                return GetProp("IsIssued", () => new SimpleTypeWrapper<Boolean>());
            }
        }
        /// <summary>
        /// Collection properties carry two XML attributes: XmlElement names the list element and
        /// XmlArrayItem names each entry and its type.
        /// </summary>
        [XmlElement("Reservations")]
        [XmlArrayItem("Reservation", typeof(Reservation))]
        public virtual ICollectionTypeWrapper Reservations
        {
            get
            {
                // This GetProp overload also takes the item element name and the item type,
                // repeating the XmlArrayItem arguments. If either one changes, the other must
                // change too.
                return GetProp("Reservations", "Reservation", typeof(Reservation), () => new CollectionTypeWrapper());
            }
        }
 
        [XmlElement("ReservationsDelivery")]
        [XmlArrayItem("ReservationDelivery", typeof(ReservationDelivery))]
        public virtual ICollectionTypeWrapper ReservationsDelivery
        {
            get
            {
                // Uses the same four-argument pattern for ReservationDelivery entries. The key and
                // item name here are distinct from those in Reservations, so the two lists are
                // kept apart.
                return GetProp("ReservationsDelivery", "ReservationDelivery", typeof(ReservationDelivery), () => new CollectionTypeWrapper());
            }
        }
        [XmlElement("Releases")]
        [XmlArrayItem("Release", typeof(Release))]
        public virtual ICollectionTypeWrapper Releases
        {
            get
            {
                // Release entries follow the same key, item-name and type triple. The factory
                // again builds a CollectionTypeWrapper with no arguments.
                return GetProp("Releases", "Release", typeof(Release), () => new CollectionTypeWrapper());
            }
        }
        [XmlElement("ReleasesDelivery")]
        [XmlArrayItem("ReleaseDelivery", typeof(ReleaseDelivery))]
        public virtual ICollectionTypeWrapper ReleasesDelivery
        {
            get
            {
                return GetProp("ReleasesDelivery", "ReleaseDelivery", typeof(ReleaseDelivery), () => new CollectionTypeWrapper());
            }
        }
        /// <summary>
        /// Unlike the other lists, the item element name is the full type name
        /// BasePositionDetailRealization rather than a shortened singular form.
        /// </summary>
        [XmlElement("Realizations")]
        [XmlArrayItem("BasePositionDetailRealization", typeof(BasePositionDetailRealization))]
        public virtual ICollectionTypeWrapper Realizations
        {
            get
            {
                // The item name string and typeof argument must match the XmlArrayItem attribute
                // above, exactly as in the other collection getters.
                return GetProp("Realizations", "BasePositionDetailRealization", typeof(BasePositionDetailRealization), () => new CollectionTypeWrapper());
            }
        }
    }
}
