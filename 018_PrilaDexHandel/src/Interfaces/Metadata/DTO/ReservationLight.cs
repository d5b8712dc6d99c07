/*
 * Flat LightDataRow form of a reservation that mirrors Reservation's values as plain
 * auto-properties, with the settlements held as a List<DeliverySettlementLight>.
 */
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ReservationLight : Common.Metadata.API.Services.LightDataRow
    {
        public int Id { get; set; }

        public int PositionId { get; set; }

        public int NodeId { get; set; }

        public decimal AvailableQuantity { get; set; }

        public decimal ReservedQuantity { get; set; }

        public decimal ReservedQuantityAuxiliary { get; set; }

        public decimal RealizedReservedQuantity { get; set; }

        public bool CanReserved { get; set; }

        public bool NoEditOfSet { get; set; }

        public int InventoryId { get; set; }

        public string InventoryName { get; set; }

        /// <summary>
        /// Stays null until assigned, since no initializer creates the list.
        /// </summary>
        public List<DeliverySettlementLight> DeliverySettlements { get; set; }

        public static string[] Props => LocalProps;

        /// <summary>
        /// Names the eleven scalar properties in declaration order, and DeliverySettlements is not
        /// among them, so anything reading Props sees only the scalars.
        /// </summary>
        protected readonly static string[] LocalProps = new string[] {

                "Id",
                "PositionId",
                "NodeId",
                "AvailableQuantity",
                "ReservedQuantity",
                "ReservedQuantityAuxiliary",
                "RealizedReservedQuantity",
                "CanReserved",
                "NoEditOfSet",
                "InventoryId",
                "InventoryName",
            };

    }
}
