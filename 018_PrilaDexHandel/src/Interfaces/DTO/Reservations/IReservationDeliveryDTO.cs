using System;

namespace PrilaDex.Handel.Interfaces.DTO.Reservations
{
    /// <summary>
    /// One warehouse delivery that can serve as a source for a reservation on a position.
    /// </summary>
    public interface IReservationDeliveryDTO
    {
        /// <summary>
        /// Identyfikator dostawy.
        /// </summary>
        int Id { get; set; }
        /// <summary>
        /// Identyfikator pozycji.
        /// </summary>
        int PositionId { get; set; }
        /// <summary>
        /// Ilość dostępna dostawy (z systemowego wyliczenia)
        /// </summary>
        decimal AvailableQuantity { get; set; }
        /// <summary>
        /// Ilość wybrana do rezerwacji.
        /// </summary>
        decimal ReservedQuantity { get; set; }
        /// <summary>
        /// Ilość rezerwowana (osbługa rezerwacji w jednostkach nadrzędnych) -
        /// parametr wymagane dla ProductSaleMethod.QuantityBased
        /// </summary>
        decimal ReservedQuantityAuxiliary { get; set; }
        /// <summary>
        ///  Ilość zrealizowana dostawy. SA-50652
        /// </summary>
        decimal RealizedReservedQuantity { get; set; }
        /// <summary>
        /// Identyfikator magazynu
        /// </summary>
        int InventoryId { get; set; }
        /// <summary>
        /// Data dostawy
        /// </summary>
        DateTime Date { get; set; }
        /// <summary>
        /// Cenwa dostawy
        /// </summary>
        decimal Price { get; set; }
        /// <summary>
        /// Nazwa magazynu
        /// </summary>
        string InventoryName { get; set; }
        /// <summary>
        /// Identyfikator dokumentu.
        /// </summary>
        int DeliveryId { get; set; }
        /// <summary>
        ///  Dowód, który wygenerował daną dostawę.
        /// </summary>
        string Delivery { get; set; }

        /// <summary>
        /// Optional, and may be empty for a delivery.
        /// </summary>
        Int32? CountryId { get; set; }

        /// <summary>
        /// Flags that control whether this delivery row may be reserved or edited.
        /// </summary>
        bool CanReserved { get; set; }

        bool NoEditOfSet { get; set; }
    }
}
