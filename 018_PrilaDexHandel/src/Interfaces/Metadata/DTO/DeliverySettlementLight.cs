/*
 * Flat counterpart of DeliverySettlement: the same twelve fields as ordinary auto-properties on a
 * LightDataRow, plus a static list of their names.
 */
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Subjects.Interfaces.Metadata.DTO;
using System;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Metadane LighDateRow klasy DeliverySettlement
    /// </summary>
    public class DeliverySettlementLight : LightDataRow
    {
        #region Definicje właściwości
        /// <summary>
        /// These are plain value types, so a new instance starts with 0 in every Int32 and Decimal
        /// field and false in IsDeliveryReservation.
        /// </summary>
        public global::System.Int32 ReservationId { get; set; }
        public global::System.Boolean IsDeliveryReservation { get; set; }
        public global::System.Decimal RealizedSettelmentReservedQuantity { get; set; }
        public global::System.Int32 DeliverySettlementId { get; set; }
        public global::System.Decimal Quantity { get; set; }
        public global::System.Decimal RealizationQuantity { get; set; }
        public global::System.Int32 OrderId { get; set; }
        public global::System.Int32 DeliveryId { get; set; }
        public global::System.Int32 OrderBaseId { get; set; }
        public global::System.Decimal MaxRealizationQuantity { get; set; }
        public global::System.Decimal DeliveryMaxQuantity { get; set; }
        public global::System.Decimal MaxQuantity { get; set; }
        #endregion
        #region Instancja
        /// <summary>
        /// Lista właściwości naszej klasy.
        /// </summary>
        protected readonly static string[] LocalProps =
        {
            "ReservationId",
            "IsDeliveryReservation",
            "RealizedSettelmentReservedQuantity",
            "DeliverySettlementId",
            "Quantity",
            "RealizationQuantity",
            "OrderId",
            "DeliveryId",
            "OrderBaseId",
            "MaxRealizationQuantity",
            "DeliveryMaxQuantity",
            "MaxQuantity"
        };


        /// <summary>
        /// Właściwości naszej klasy.
        /// </summary>
        public static string[] Props
        {
            // Returns the shared LocalProps array itself, not a copy, so callers must treat it as
            // read-only; the readonly modifier only stops the field being reassigned, not its
            // elements being changed. Its twelve strings match the property names and order above,
            // so adding a property means adding its name there too.
            get { return LocalProps; }
        }
        #endregion
    }
}
