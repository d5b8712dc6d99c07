/*
 * Defines paired row shapes for related documents, related elements and reservation deliveries.
 * Each pair has a wrapper class derived from ComplexTypeWrapper, whose getters return named
 * ISimpleTypeWrapper fields obtained through GetProp and serialized as XML elements of the same
 * name, and a flat Light class derived from LightDataRow holding the same fields as ordinary
 * properties. Each Light class lists its field names in LocalProps and publishes them through
 * Props. AddReservationDelivery joins the two sides: it appends a ReservationDeliveryLight to a
 * collection wrapper using those names, then copies the row's nested DeliveryLight into the new
 * item's Delivery wrapper using a separate list of names.
 */
using System;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO {
    /// <summary>
    /// Wrapper counterpart of RelatedDocumentLight. Each getter passes GetProp two things: a key
    /// spelled exactly like its XmlElement name and like the matching entry in
    /// RelatedDocumentLight.LocalProps, and a factory for an empty wrapper of the field's value
    /// type. Renaming a field therefore means changing all three spellings together.
    /// </summary>
    public class RelatedDocument : PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.ComplexTypeWrapper {
        [System.Xml.Serialization.XmlElement("Id")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<int> Id
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<int>>("Id", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<int>());
            }
        }
        /// <summary>
        /// DocumentTypeId and DocumentType are stored as two independent fields, an int and a
        /// string, and nothing in this class keeps them consistent with each other.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DocumentTypeId")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<int> DocumentTypeId
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<int>>("DocumentTypeId", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<int>());
            }
        }
        [System.Xml.Serialization.XmlElement("DocumentType")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<string> DocumentType
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<string>>("DocumentType", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<string>());
            }
        }
        [System.Xml.Serialization.XmlElement("Number")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<string> Number
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<string>>("Number", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<string>());
            }
        }
        [System.Xml.Serialization.XmlElement("Person")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<string> Person
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<string>>("Person", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<string>());
            }
        }
        [System.Xml.Serialization.XmlElement("Date")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<System.DateTime> Date
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<System.DateTime>>("Date", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<System.DateTime>());
            }
        }
        [System.Xml.Serialization.XmlElement("CharacterId")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<int> CharacterId
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<int>>("CharacterId", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<int>());
            }
        }
        [System.Xml.Serialization.XmlElement("InBuffer")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<bool> InBuffer
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<bool>>("InBuffer", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<bool>());
            }
        }
    }
    /// <summary>
    /// Flat row form of RelatedDocument; its eight settable properties match the wrapper's fields
    /// one to one by name and type.
    /// </summary>
    public class RelatedDocumentLight : PrilaDex.Common.Metadata.API.Services.LightDataRow {
        /// <summary>
        /// These are plain value types, so a row whose fields were never set carries 0, false and
        /// DateTime.MinValue rather than null.
        /// </summary>
        public int Id { get; set; }
        public int DocumentTypeId { get; set; }
        public string DocumentType { get; set; }
        public string Number { get; set; }
        public string Person { get; set; }
        public DateTime Date { get; set; }
        public int CharacterId { get; set; }
        public bool InBuffer { get; set; }
        /// <summary>
        /// This is not a stored field. It reads FA3TypPrzekazanejWartosci from the
        /// RelatedDocumentKsefData source row returned by GetXSourceRow, and yields null when
        /// GetXSourceRow returns null. It has no setter and is absent from LocalProps.
        /// </summary>
        public KsefTransferredValueType FA3TypPrzekazanejWartosci => GetXSourceRow<RelatedDocumentKsefData>()?.FA3TypPrzekazanejWartosci;
        /// <summary>
        /// Names of the eight stored properties exposed through Props, in declaration order; each
        /// must match a RelatedDocument getter key exactly.
        /// </summary>
        protected static readonly string[] LocalProps = new string[]{
            "Id",
            "DocumentTypeId",
            "DocumentType",
            "Number",
            "Person",
            "Date",
            "CharacterId",
            "InBuffer"
        };
        /// <summary>
        /// Returns the static array itself, not a copy, so a caller that writes into it changes the
        /// list for every later caller.
        /// </summary>
        public static string[] Props => RelatedDocumentLight.LocalProps;
    }
    /// <summary>
    /// Wrapper form of a related element. It keeps an int Type and a string TypeName as separate
    /// fields; nothing here derives one from the other.
    /// </summary>
    public class RelatedElement : PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.ComplexTypeWrapper {
        [System.Xml.Serialization.XmlElement("DocumentId")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<int> DocumentId
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<int>>("DocumentId", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<int>());
            }
        }
        [System.Xml.Serialization.XmlElement("TypeName")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<string> TypeName
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<string>>("TypeName", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<string>());
            }
        }
        [System.Xml.Serialization.XmlElement("Type")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<int> Type
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<int>>("Type", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<int>());
            }
        }
        [System.Xml.Serialization.XmlElement("Details")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<string> Details
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<string>>("Details", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<string>());
            }
        }
        [System.Xml.Serialization.XmlElement("InBuffer")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<bool> InBuffer
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<bool>>("InBuffer", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<bool>());
            }
        }
    }
    /// <summary>
    /// Flat counterpart of RelatedElement with the same five fields; unlike RelatedDocumentLight,
    /// it has no computed property.
    /// </summary>
    public class RelatedElementLight : PrilaDex.Common.Metadata.API.Services.LightDataRow {
        public int DocumentId { get; set; }
        public string TypeName { get; set; }
        public int Type { get; set; }
        public string Details { get; set; }
        public bool InBuffer { get; set; }
        /// <summary>
        /// Five names, one per stored property, matching the RelatedElement getter keys exactly.
        /// </summary>
        protected static readonly string[] LocalProps = new string[]{
            "DocumentId",
            "TypeName",
            "Type",
            "Details",
            "InBuffer"
        };
        public static string[] Props => RelatedElementLight.LocalProps;
    }
    /// <summary>
    /// Wrapper for one reservation line against a delivery. It holds its own quantity, value and
    /// flag fields plus a nested Delivery wrapper; InventoryId, DeliveryId, Date and Price are read
    /// from that Delivery rather than stored here.
    /// </summary>
    public class ReservationDelivery : PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.ComplexTypeWrapper {
        /// <summary>
        /// Built once by DTODescriptor.OfItems from BasePositionDetail and ReservationDelivery,
        /// when the class is first used, and shared by every instance.
        /// </summary>
        public static readonly DTODescriptor Descriptor = DTODescriptor.OfItems(typeof(BasePositionDetail), typeof(ReservationDelivery));

        [System.Xml.Serialization.XmlElement("Id")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<int> Id
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<int>>("Id", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<int>());
            }
        }
        [System.Xml.Serialization.XmlElement("PositionId")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<int> PositionId
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<int>>("PositionId", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<int>());
            }
        }
        [System.Xml.Serialization.XmlElement("NodeId")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<int> NodeId
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<int>>("NodeId", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<int>());
            }
        }
        /// <summary>
        /// The quantity and value fields are decimal, so amounts keep exact decimal digits: for
        /// example, 0.1 plus 0.2 stays 0.3 instead of picking up binary rounding error.
        /// </summary>
        [System.Xml.Serialization.XmlElement("AvailableQuantity")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<decimal> AvailableQuantity
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<decimal>>("AvailableQuantity", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<decimal>());
            }
        }
        [System.Xml.Serialization.XmlElement("ReservedQuantity")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<decimal> ReservedQuantity
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<decimal>>("ReservedQuantity", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<decimal>());
            }
        }
        [System.Xml.Serialization.XmlElement("ReservedValue")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<decimal> ReservedValue
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<decimal>>("ReservedValue", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<decimal>());
            }
        }
        [System.Xml.Serialization.XmlElement("ReservedQuantityAuxiliary")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<decimal> ReservedQuantityAuxiliary
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<decimal>>("ReservedQuantityAuxiliary", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<decimal>());
            }
        }
        [System.Xml.Serialization.XmlElement("RealizedReservedQuantity")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<decimal> RealizedReservedQuantity
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<decimal>>("RealizedReservedQuantity", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<decimal>());
            }
        }
        [System.Xml.Serialization.XmlElement("CanReserved")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<bool> CanReserved
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<bool>>("CanReserved", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<bool>());
            }
        }
        [System.Xml.Serialization.XmlElement("NoEditOfSet")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<bool> NoEditOfSet
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<bool>>("NoEditOfSet", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<bool>());
            }
        }
        [System.Xml.Serialization.XmlElement("InventoryName")]
        public virtual
        PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<string> InventoryName
        {
            get {
                return GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<string>>("InventoryName", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<string>());
            }
        }
        /// <summary>
        /// Unlike the other getters, this one yields a complex Delivery wrapper made by a plain new
        /// Delivery() factory. The pass-through properties below all go through this getter.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Delivery")]
        public virtual
        Delivery Delivery
        {
            get {
                return GetProp<Delivery>("Delivery", () => new Delivery());
            }
        }
        /// <summary>
        /// DeliveryLight field names copied into the nested Delivery wrapper. They are kept apart
        /// from ReservationDeliveryLight.Props because they name delivery fields, not reservation
        /// fields. CountryId and Name are copied even though no pass-through property below exposes
        /// them.
        /// </summary>
        private static readonly string[] ReservationDeliveryProps = new string[]{
            "Id",
            "Date",
            "Price",
            "InventoryId",
            "CountryId",
            "Name"
        };
        /// <summary>
        /// Appends one reservation row to parent and returns its wrapper. AddItem receives
        /// ReservationDeliveryLight.Props, which omits Delivery, so the nested delivery is copied
        /// in a second step. For example, a parent holding 2 items holds 3 after AddItem, and Get(3
        /// - 1) = Get(2) fetches the item just added. This depends on AddItem appending at the end
        /// and on nothing else adding to parent in between.
        /// </summary>
        public static ReservationDelivery AddReservationDelivery(PrilaDex.Common.Metadata.API.Services.ICollectionTypeWrapper parent, ReservationDeliveryLight reservationDelivery) {
            parent.AddItem<ReservationDeliveryLight, ReservationDelivery>(reservationDelivery, ReservationDeliveryLight.Props);
            ReservationDelivery item = parent.Get<ReservationDelivery>(parent.Count - 1);
            // When reservationDelivery is null, or its Delivery is null, the copy is skipped and
            // item.Delivery is left as GetProp supplies it.
            if((reservationDelivery?.Delivery) != null)
                item.Delivery.Set<DeliveryLight>((reservationDelivery?.Delivery), ReservationDeliveryProps);
            return item;
        }
        /// <summary>The warehouse, id, date and price of the reserved delivery: those of the nested Delivery.</summary>
        public virtual PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<int> InventoryId => Delivery.InventoryId;
        /// <summary>
        /// DeliveryId is the nested Delivery's Id and is distinct from this row's own Id. These
        /// getters read through the Delivery getter, so they reflect whatever
        /// AddReservationDelivery copied into it.
        /// </summary>
        public virtual PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<int> DeliveryId => Delivery.Id;
        public virtual PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<System.DateTime> Date => Delivery.Date;
        public virtual PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<decimal> Price => Delivery.Price;
        /// <summary>Shortcut of the delivery's country of origin, as shown in the reservation list.</summary>
        [System.Xml.Serialization.XmlElement("Country")]
        public virtual PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<string> Country => GetProp<PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<string>>("Country", () => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<string>());
    }
    /// <summary>
    /// Flat row taken by AddReservationDelivery. Delivery is a nested DeliveryLight rather than a
    /// simple field, and the wrapper's Country has no property here.
    /// </summary>
    public class ReservationDeliveryLight : PrilaDex.Common.Metadata.API.Services.LightDataRow {
        /// <summary>
        /// As plain value types, unset quantities and ids arrive as 0 and unset flags as false.
        /// </summary>
        public int Id { get; set; }
        public int PositionId { get; set; }
        public int NodeId { get; set; }
        public decimal AvailableQuantity { get; set; }
        public decimal ReservedQuantity { get; set; }
        public decimal ReservedValue { get; set; }
        public decimal ReservedQuantityAuxiliary { get; set; }
        public decimal RealizedReservedQuantity { get; set; }
        public bool CanReserved { get; set; }
        public bool NoEditOfSet { get; set; }
        public string InventoryName { get; set; }
        public DeliveryLight Delivery { get; set; }
        /// <summary>
        /// Eleven field names passed to AddItem. Delivery is left out because it is copied
        /// separately with ReservationDeliveryProps, and Country has no entry, so
        /// AddReservationDelivery never sets the wrapper's Country.
        /// </summary>
        protected static readonly string[] LocalProps = new string[]{
            "Id",
            "PositionId",
            "NodeId",
            "AvailableQuantity",
            "ReservedQuantity",
            "ReservedValue",
            "ReservedQuantityAuxiliary",
            "RealizedReservedQuantity",
            "CanReserved",
            "NoEditOfSet",
            "InventoryName"
        };
        /// <summary>
        /// Like the other Props, this returns the shared static array itself.
        /// </summary>
        public static string[] Props => ReservationDeliveryLight.LocalProps;
    }
}
