using System;

namespace PrilaDex.Handel.Interfaces.DTO.Reservations
{
    /// <summary>
    /// Quantities are decimals, unlike the reservation list row, which uses double.
    /// </summary>
    public class ReservationDeliveryDTO 
        : IReservationDeliveryDTO
    {
        public ReservationDeliveryDTO(){}

        public int Id { get; set; }

        /// <summary>
        /// Identyfikator pozycji zaliczanej w serwisie.
        /// </summary>
        public int PositionId { get; set; }

        /// <summary>
        /// Ilość dostępna do zarezerwowania.
        /// </summary>
        public decimal AvailableQuantity { get; set; }

        /// <summary>
        /// Ilość zarezerwowana/do zarezerwowania.
        /// </summary>
        public decimal ReservedQuantity { get; set; }

        /// <summary>
        /// Pomocnicza ilość do zarezerwowania (wykorzystywana przy odpisach rezerwacji wg. przybliżenia dostawy, anulowaniu całej rezerwacji, o-rzezerwowaniu przy nadmiarze). O-rzezerwowanie 
        /// występuje gdy wybrane dostawy do odpisania mają ilość wyższą niż ilość rezerwacji
        /// W takim przypadku odpisane zostają wybrane dostawy, ale umożliwiony jest
        /// wybór dostaw do zarezerwowania (rezerwacja nadmiaru).
        /// </summary>
        public decimal ReservedQuantityAuxiliary { get; set; }


        /// <summary>
        /// Ilość rezerwacji zrealizowana
        /// </summary>
        public decimal RealizedReservedQuantity { get; set; }


        /// <summary>
        /// Data dostawy.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Cena dostawy.
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// Identyfikator magazynu.
        /// </summary>
        public int InventoryId { get; set; }

        /// <summary>
        /// Nazwa magazynu.
        /// </summary>
        public string InventoryName { get; set; }

        /// <summary>
        /// Identyfikator dostawy.
        /// </summary>
        public int DeliveryId { get; set; }

        /// <summary>
        /// Opis dostawy.
        /// </summary>
        public string Delivery { get; set; }

        /// <summary>
        /// Identyfikator kraju pochodzenia, używany podczas tworzenia deklaracji celnej.
        /// </summary>
        public int? CountryId { get; set; }

        /// <summary>
        /// Wskazuje czy na giełdzie dostawa ma ustawiona możliwość
        /// rezerwowania.
        /// </summary>
        public bool CanReserved { get; set; }

        /// <summary>
        /// Określa czy wiersz, na którym dostawa figuruje jest pozycją komponentową, kórej nie można edytować z poziomu dokumentu
        /// </summary>
        public bool NoEditOfSet { get; set; }

    }
}
