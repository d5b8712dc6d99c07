/*
 * A serializable data object for one document position, with product, quantities, price, set
 * membership, correction links and reservations. Every property is a wrapper fetched from the
 * ComplexTypeWrapper base through GetProp. Each call passes a key and a factory lambda that builds
 * an empty wrapper of the matching type. Callers reach the data through each wrapper's Value. The
 * methods at the end read a few of those values to decide whether a product is linked, whether the
 * row is blank and whether it may be removed. An explicit cast turns a BasePositionLight into a
 * full BasePosition.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// All wrapper properties are virtual and have only getters, so a derived position can replace
    /// how any single field is obtained, while callers change data through the returned wrapper
    /// rather than by assigning the property.
    /// </summary>
    public class BasePosition : ComplexTypeWrapper
    {
        /// <summary>
        /// The key passed to GetProp repeats the XmlElement name here and in every property below.
        /// When renaming a field, change both strings together, or the serialized name and the
        /// stored key will no longer match.
        /// </summary>
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id
        {
            get { return base.GetProp("Id", () => new SimpleTypeWrapper<int>()); }
        }

        [XmlElement("PriceOfSetCalculatedBasedOfElements")]
        public virtual ISimpleTypeWrapper<bool> PriceOfSetCalculatedBasedOfElements
        {
            get { return base.GetProp("PriceOfSetCalculatedBasedOfElements", () => new SimpleTypeWrapper<bool>()); }
        }

        /// <summary>
        /// Wrapped as int? so it can hold null, whereas Id, NodeId and ParentId use plain int.
        /// </summary>
        [XmlElement("OrdinalNumber")]
        public virtual ISimpleTypeWrapper<int?> OrdinalNumber
        {
            get { return base.GetProp("OrdinalNumber", () => new SimpleTypeWrapper<int?>()); }
        }
        
        [XmlElement("NodeId")]
        public virtual ISimpleTypeWrapper<int> NodeId
        {
            get { return base.GetProp("NodeId", () => new SimpleTypeWrapper<int>()); }
        }

        [XmlElement("ParentId")]
        public virtual ISimpleTypeWrapper<int> ParentId
        {
            get { return base.GetProp("ParentId", () => new SimpleTypeWrapper<int>()); }
        }

        /// <summary>
        /// A string, kept apart from the numeric OrdinalNumber above; nothing in this class derives
        /// one from the other.
        /// </summary>
        [XmlElement("UserOrdinalNumber")]
        public virtual ISimpleTypeWrapper<string> UserOrdinalNumber
        {
            get { return base.GetProp("UserOrdinalNumber", () => new SimpleTypeWrapper<string>()); }
        }

        [XmlElement("DocumentId")]
        public virtual ISimpleTypeWrapper<int> DocumentId
        {
            get { return base.GetProp("DocumentId", () => new SimpleTypeWrapper<int>()); }
        }

        [XmlElement("OriginalDocumentId")]
        public virtual ISimpleTypeWrapper<int> OriginalDocumentId
        {
            get { return base.GetProp("OriginalDocumentId", () => new SimpleTypeWrapper<int>()); }
        }

        /// <summary>
        /// CorrectedDocumentId is nullable, while OriginalDocumentId and CorrectedPositionId are
        /// plain int.
        /// </summary>
        [XmlElement("CorrectedDocumentId")]
        public virtual ISimpleTypeWrapper<int?> CorrectedDocumentId
        {
            get { return base.GetProp("CorrectedDocumentId", () => new SimpleTypeWrapper<int?>()); }
        }

        [XmlElement("CorrectedDocumentShortcut")]
        public virtual ISimpleTypeWrapper<string> CorrectedDocumentShortcut
        {
            get { return base.GetProp("CorrectedDocumentShortcut", () => new SimpleTypeWrapper<string>()); }
        }

        [XmlElement("CorrectedPositionId")]
        public virtual ISimpleTypeWrapper<int> CorrectedPositionId
        {
            get { return base.GetProp("CorrectedPositionId", () => new SimpleTypeWrapper<int>()); }
        }

        [XmlElement("Compensation")]
        public virtual ISimpleTypeWrapper<int> Compensation
        {
            get { return base.GetProp("Compensation", () => new SimpleTypeWrapper<int>()); }
        }

        [XmlElement("IsDocumentPosition")]
        public virtual ISimpleTypeWrapper<bool> IsDocumentPosition
        {
            get { return base.GetProp("IsDocumentPosition", () => new SimpleTypeWrapper<bool>()); }
        }

        /// <summary>
        /// IsCorrectedPosition, IsCorrectionPosition and IsNewCorrectPosition are three independent
        /// flags; nothing in this class forces only one of them to be set.
        /// </summary>
        [XmlElement("IsCorrectedPosition")]
        public virtual ISimpleTypeWrapper<bool> IsCorrectedPosition
        {
            get { return base.GetProp("IsCorrectedPosition", () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("IsCorrectionPosition")]
        public virtual ISimpleTypeWrapper<bool> IsCorrectionPosition
        {
            get { return base.GetProp("IsCorrectionPosition", () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("IsNewCorrectPosition")]
        public virtual ISimpleTypeWrapper<bool> IsNewCorrectPosition
        {
            get { return base.GetProp("IsNewCorrectPosition", () => new SimpleTypeWrapper<bool>()); }
        }

        /// <summary>
        /// Inside this class, Guid in a type position such as the generic argument still means
        /// System.Guid, because C# type-name lookup skips properties. In expressions, Guid refers
        /// to this property instead.
        /// </summary>
        [XmlElement("Guid")]
        public virtual ISimpleTypeWrapper<Guid> Guid
        {
            get { return base.GetProp("Guid", () => new SimpleTypeWrapper<Guid>()); }
        }

        [XmlElement("ProductId")]
        public virtual ISimpleTypeWrapper<int> ProductId
        {
            get { return base.GetProp("ProductId", () => new SimpleTypeWrapper<int>()); }
        }

        [XmlElement("Description")]
        public virtual ISimpleTypeWrapper<string> Description
        {
            get { return base.GetProp("Description", () => new SimpleTypeWrapper<string>()); }
        }

        [XmlElement("UnitOfMeasurement")]
        public virtual IDictionaryTypeWrapper<string> UnitOfMeasurement
        {
            get
            {
                // Unlike the simple wrappers, this wrapper is built with a fixed encoded
                // configuration string passed to the DictionaryTypeWrapper constructor. The string
                // is opaque here and is passed on unchanged.
                return base.GetProp("UnitOfMeasurement", () => 
                    new DictionaryTypeWrapper<string>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdVbml0c09mTWVhc3VyZSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"));
            }
        }

        [XmlElement("EvidenceUnitOfMeasurement")]
        public virtual ISimpleTypeWrapper<string> EvidenceUnitOfMeasurement
        {
            get { return base.GetProp("EvidenceUnitOfMeasurement", () => new SimpleTypeWrapper<string>()); }
        }

        [XmlElement("IsSet")]
        public virtual ISimpleTypeWrapper<bool> IsSet
        {
            get { return base.GetProp("IsSet", () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("IsElementOfSet")]
        public virtual ISimpleTypeWrapper<bool> IsElementOfSet
        {
            get { return base.GetProp("IsElementOfSet", () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("NoEditOfSet")]
        public virtual ISimpleTypeWrapper<bool> NoEditOfSet
        {
            get { return base.GetProp("NoEditOfSet", () => new SimpleTypeWrapper<bool>()); }
        }

        /// <summary>
        /// CompletedQuantity is read by ValidateCompletedToRemove below; any nonzero amount blocks
        /// removal when a product is linked.
        /// </summary>
        [XmlElement("CompletedQuantity")]
        public virtual ISimpleTypeWrapper<decimal> CompletedQuantity
        {
            get { return base.GetProp("CompletedQuantity", () => new SimpleTypeWrapper<decimal>()); }
        }

        [XmlElement("Quantity")]
        public virtual ISimpleTypeWrapper<decimal> Quantity
        {
            get { return base.GetProp("Quantity", () => new SimpleTypeWrapper<decimal>()); }
        }

        [XmlElement("UnitQuantity")]
        public virtual ISimpleTypeWrapper<decimal> UnitQuantity
        {
            get { return base.GetProp("UnitQuantity", () => new SimpleTypeWrapper<decimal>()); }
        }

        [XmlElement("EvidenceQuantity")]
        public virtual ISimpleTypeWrapper<decimal> EvidenceQuantity
        {
            get { return base.GetProp("EvidenceQuantity", () => new SimpleTypeWrapper<decimal>()); }
        }

        /// <summary>
        /// Quantities and the conversion factor are decimal wrappers; nothing in this class
        /// combines Quantity, UnitQuantity, EvidenceQuantity and ConversionFactorUoM, so any
        /// arithmetic between them happens elsewhere.
        /// </summary>
        [XmlElement("ConversionFactorUoM")]
        public virtual ISimpleTypeWrapper<decimal> ConversionFactorUoM
        {
            get { return base.GetProp("ConversionFactorUoM", () => new SimpleTypeWrapper<decimal>()); }
        }

        [XmlElement("Price")]
        public virtual ISimpleTypeWrapper<decimal> Price
        {
            get { return base.GetProp("Price", () => new SimpleTypeWrapper<decimal>()); }
        }

        /// <summary>
        /// PriceRounding is a short wrapper, unlike the decimal Price it accompanies.
        /// </summary>
        [XmlElement("PriceRounding")]
        public virtual ISimpleTypeWrapper<short> PriceRounding
        {
            get { return base.GetProp("PriceRounding", () => new SimpleTypeWrapper<short>()); }
        }

        [XmlElement("Value")]
        public virtual ISimpleTypeWrapper<decimal> Value
        {
            get { return base.GetProp("Value", () => new SimpleTypeWrapper<decimal>()); }
        }

        [XmlElement("IsCreatedFromForeignOrder")]
        public virtual ISimpleTypeWrapper<bool> IsCreatedFromForeignOrder
        {
            get { return base.GetProp("IsCreatedFromForeignOrder", () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("HasSettelmentDeliveryReservation")]
        public virtual ISimpleTypeWrapper<bool> HasSettelmentDeliveryReservation
        {
            get { return base.GetProp("HasSettelmentDeliveryReservation", () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("IsService")]
        public virtual ISimpleTypeWrapper<bool> IsService
        {
            get { return base.GetProp("IsService", () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("IsMarginService")]
        public virtual ISimpleTypeWrapper<bool> IsMarginService
        {
            get { return base.GetProp("IsMarginService", () => new SimpleTypeWrapper<bool>()); }
        }

        [XmlElement("ReservationType")]
        public virtual IDictionaryTypeWrapper<int> ReservationType
        {
            get
            {
                // Same pattern as UnitOfMeasurement, but with an int type argument and its own
                // configuration string.
                return base.GetProp("ReservationType", () =>
                    new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdSZXNlcnZhdGlvblR5cGVzJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+U2hvcnRjdXQ8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4="));
            }
        }

        [XmlElement("AccountingPattern")]
        public virtual IDictionaryTypeWrapper<string> AccountingPattern
        {
            get
            {
                // A string-keyed dictionary wrapper with its own configuration string.
                return base.GetProp("AccountingPattern", () =>
                    new DictionaryTypeWrapper<string>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4="));
            }
        }

        [XmlElement("Reservations")]
        [XmlArrayItem("Reservation", typeof(Reservation))]
        public virtual ICollectionTypeWrapper Reservations
        {
            // The collection overload of GetProp also takes the item element name and item type.
            // These repeat the XmlArrayItem attribute above ("Reservation", typeof(Reservation)),
            // so keep the two in step.
            get { return base.GetProp("Reservations", "Reservation", typeof(Reservation), () => new CollectionTypeWrapper()); }
        }

        [XmlElement("ReservationsDelivery")]
        [XmlArrayItem("ReservationDelivery", typeof(ReservationDelivery))]
        public virtual ICollectionTypeWrapper ReservationsDelivery
        {
            // Same collection pattern as Reservations, with ReservationDelivery as the item name
            // and type.
            get { return base.GetProp("ReservationsDelivery", "ReservationDelivery", typeof(ReservationDelivery), () => new CollectionTypeWrapper()); }
        }

        [XmlElement("BaseType")]
        public virtual ISimpleTypeWrapper<int> BaseType
        {
            get { return base.GetProp("BaseType", () => new SimpleTypeWrapper<int>()); }
        }

        [XmlElement("ReservationQuantity")]
        public virtual ISimpleTypeWrapper<decimal> ReservationQuantity
        {
            get { return base.GetProp("ReservationQuantity", () => new SimpleTypeWrapper<decimal>()); }
        }

        /// <summary>
        /// A position counts as linked to a card index exactly when ProductId is nonzero. For
        /// example, ProductId 15 gives true and ProductId 0 gives false. Unlike the other methods
        /// it is not virtual.
        /// </summary>
        public bool IsCardIndex()
        {
            return ProductId.Value != 0;
        }

        /// <summary>
        /// All six conditions must hold at once: no product, not a set, not a set element, no
        /// description, zero quantity and zero price. For example, ProductId 0, both set flags
        /// false, Description "" and Quantity 0 with Price 2.50 gives false, because the price
        /// alone makes the row non-empty. A null Description counts as empty through IsNullOrEmpty.
        /// Id, Value and the other fields are not consulted.
        /// </summary>
        public virtual bool IsEmpty()
        {
            return
                this.ProductId.Value == 0 &&
                !this.IsSet.Value &&
                !this.IsElementOfSet.Value &&
                string.IsNullOrEmpty(this.Description.Value) &&
                this.Quantity.Value == 0 &&
                this.Price.Value == 0;
        }

        /// <summary>
        /// Explicit, so the conversion needs a cast such as (BasePosition)light. The work is
        /// delegated to GetXSourceRow with BasePosition as the target type.
        /// </summary>
        public static explicit operator BasePosition(BasePositionLight basePositionLight)
        {
            return basePositionLight.GetXSourceRow<BasePosition>();
        }

        /// <summary>
        /// Removal is allowed when nothing has been completed or no product is linked.
        /// CompletedQuantity 0 with ProductId 7 gives true, and CompletedQuantity 3 with ProductId
        /// 0 gives true. CompletedQuantity 3 with ProductId 7 gives false.
        /// </summary>
        public virtual bool ValidateCompletedToRemove()
        {
            return (this.CompletedQuantity.Value == 0) || (this.ProductId.Value == 0);
        }

        /// <summary>
        /// The base version reads and changes no field and returns true; it is virtual, so a
        /// derived position can override it.
        /// </summary>
        public virtual bool ResetCompletedQuantity()
        {
            return true;
        }
    }
}
