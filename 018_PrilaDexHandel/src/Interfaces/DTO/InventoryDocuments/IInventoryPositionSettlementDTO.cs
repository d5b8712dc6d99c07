using System;

namespace PrilaDex.Handel.Interfaces.DTO.InventoryDocuments
{
    /// <summary>
    /// Links a position to a warehouse delivery it draws from, with the quantity and value taken.
    /// The Original values hold the state before a cancel or approve settlement, so that state can
    /// be restored.
    /// </summary>
    public interface IInventoryPositionSettlementDTO
    {
        int Id { get; set; }
        int WarehouseDeliveryId { get; set; }
        int? InventoryPositionId { get; set; }
        DateTime OperationDate { get; set; }
        /// <summary>
        /// Pobrana ilość
        /// </summary>
        decimal Quantity { get; set; }

        /// <summary>
        /// Pobrana wartość
        /// </summary>
        /// <remarks>
        /// Wartość jest przechowywania tylko dla wariantu metody UseCurrentValue. Wariant UseDeliveryValue będzie wyliczał wartość w locie.
        /// </remarks>
        decimal Value { get; set; }
        /// <summary>
        /// Pobrana ilość przed rozliczeniem Anuluj/Zatwierdź
        /// </summary>
        decimal OriginalQuantity { get; set; }

        /// <summary>
        /// Pobrana wartość przed rozliczeniem Anuluj/Zatwierdź
        /// </summary>
        decimal OriginalValue { get; set; }
        /// <summary>
        /// The delivery that this settlement draws from.
        /// </summary>
        WarehouseDeliveryDTO WarehouseDelivery { get; set; }
    }
}
