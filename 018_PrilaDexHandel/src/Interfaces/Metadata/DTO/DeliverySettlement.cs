/*
 * Describes a delivery settlement record as a ComplexTypeWrapper with twelve fields. Each field is
 * a typed ISimpleTypeWrapper rather than a raw value: five Int32 identifiers, one Boolean flag and
 * six Decimal quantities. Every getter goes through the base class's GetProp, keyed by the
 * property's own name via nameof. It also passes GetProp a factory that builds an empty
 * SimpleTypeWrapper of the field's type. Each property carries an XmlElement attribute with the
 * same text as that key, so the XML element name and the GetProp key match.
 * DeliverySettlementLight holds the same twelve fields, in the same order, as plain values.
 */
using System.Xml.Serialization;

using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.ComponentModel.DataAnnotations;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    using PrilaDex.Common.Metadata.API;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;
    using PrilaDex.Subjects.Interfaces.Metadata.DTO;
	using System.Xml.Serialization;

    
    /// <summary>
    /// Metadane klasy DeliverySettlement
    /// </summary>
    public class DeliverySettlement : ComplexTypeWrapper
    {
        #region Definicje właściwości
        #region ReservationIdProperty

        /// <summary>
        /// The element name is a string literal, while the GetProp key below comes from nameof, so
        /// renaming the property without editing this string would make the XML name and the key
        /// differ.
        /// </summary>
        [XmlElement("ReservationId")]
        public virtual ISimpleTypeWrapper<global::System.Int32> ReservationId
        {
            // The lambda is handed to GetProp rather than called here, so whether and when a new
            // SimpleTypeWrapper of Int32 is built is decided inside GetProp, not by this getter.
            get { return GetProp(nameof(ReservationId), () => new SimpleTypeWrapper<global::System.Int32>()); }
        }

        #endregion
        #region IsDeliveryReservationProperty

        /// <summary>
        /// The getters are virtual, so a derived class can override any one of them, for example to
        /// return a different wrapper, without changing the others.
        /// </summary>
        [XmlElement("IsDeliveryReservation")]
        public virtual ISimpleTypeWrapper<global::System.Boolean> IsDeliveryReservation
        {
            get { return GetProp(nameof(IsDeliveryReservation), () => new SimpleTypeWrapper<global::System.Boolean>()); }
        }

        #endregion
        #region RealizedSettelmentReservedQuantityProperty

        /// <summary>
        /// Quantity fields use Decimal, which keeps base-10 fractions exact: 0.1 plus 0.2 equals
        /// 0.3 exactly, where a double would drift.
        /// </summary>
        [XmlElement("RealizedSettelmentReservedQuantity")]
        public virtual ISimpleTypeWrapper<global::System.Decimal> RealizedSettelmentReservedQuantity
        {
            get { return GetProp(nameof(RealizedSettelmentReservedQuantity), () => new SimpleTypeWrapper<global::System.Decimal>()); }
        }

        #endregion
        #region DeliverySettlementIdProperty

        [XmlElement("DeliverySettlementId")]
        public virtual ISimpleTypeWrapper<global::System.Int32> DeliverySettlementId
        {
            get { return GetProp(nameof(DeliverySettlementId), () => new SimpleTypeWrapper<global::System.Int32>()); }
        }

        #endregion
        #region QuantityProperty

        [XmlElement("Quantity")]
        public virtual ISimpleTypeWrapper<global::System.Decimal> Quantity
        {
            get { return GetProp(nameof(Quantity), () => new SimpleTypeWrapper<global::System.Decimal>()); }
        }

        #endregion
        #region RealizationQuantityProperty

        [XmlElement("RealizationQuantity")]
        public virtual ISimpleTypeWrapper<global::System.Decimal> RealizationQuantity
        {
            get { return GetProp(nameof(RealizationQuantity), () => new SimpleTypeWrapper<global::System.Decimal>()); }
        }

        #endregion
        #region OrderIdProperty

        [XmlElement("OrderId")]
        public virtual ISimpleTypeWrapper<global::System.Int32> OrderId
        {
            get { return GetProp(nameof(OrderId), () => new SimpleTypeWrapper<global::System.Int32>()); }
        }

        #endregion
        #region DeliveryIdProperty

        [XmlElement("DeliveryId")]
        public virtual ISimpleTypeWrapper<global::System.Int32> DeliveryId
        {
            get { return GetProp(nameof(DeliveryId), () => new SimpleTypeWrapper<global::System.Int32>()); }
        }

        #endregion
        #region OrderBaseIdProperty

        [XmlElement("OrderBaseId")]
        public virtual ISimpleTypeWrapper<global::System.Int32> OrderBaseId
        {
            get { return GetProp(nameof(OrderBaseId), () => new SimpleTypeWrapper<global::System.Int32>()); }
        }

        #endregion
        #region MaxRealizationQuantityProperty

        [XmlElement("MaxRealizationQuantity")]
        public virtual ISimpleTypeWrapper<global::System.Decimal> MaxRealizationQuantity
        {
            get { return GetProp(nameof(MaxRealizationQuantity), () => new SimpleTypeWrapper<global::System.Decimal>()); }
        }

        #endregion
        #region DeliveryMaxQuantityProperty

        [XmlElement("DeliveryMaxQuantity")]
        public virtual ISimpleTypeWrapper<global::System.Decimal> DeliveryMaxQuantity
        {
            get { return GetProp(nameof(DeliveryMaxQuantity), () => new SimpleTypeWrapper<global::System.Decimal>()); }
        }

        #endregion
        #region MaxQuantityProperty

        [XmlElement("MaxQuantity")]
        public virtual ISimpleTypeWrapper<global::System.Decimal> MaxQuantity
        {
            get { return GetProp(nameof(MaxQuantity), () => new SimpleTypeWrapper<global::System.Decimal>()); }
        }

        #endregion
        #endregion
    }
}
