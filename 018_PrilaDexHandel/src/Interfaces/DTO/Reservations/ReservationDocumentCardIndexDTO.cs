using System;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.DTO.Reservations
{
    /// <summary>
    /// This is a list row for display. Quantities and amounts are doubles, so sums can carry
    /// floating-point error. Type is text, not the enum itself.
    /// </summary>
    public class ReservationDocumentCardIndexDTO
    {
        /// <summary>
        /// Identyfikator rezerwacji.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Typ rezerwacji można sterować za pośrednictwem enuma ReservationTypeEnum.
        /// </summary>
        public String Type { get; set; }

        /// <summary>
        /// Identyfikator magazynu, którego dotyczy rezerwacja.
        /// </summary>
        public int? Inventory { get; set; }

        /// <summary>
        /// Symbol magazynu.
        /// </summary>
        public String InventoryCode { get; set; }

        /// <summary>
        /// Data rezerwacji.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Ilość rezerwacji.
        /// </summary>
        public double Quantity { get; set; }

        /// <summary>
        /// Jednostka miary rezerwacji.
        /// </summary>
        public String Unit { get; set; }

        /// <summary>
        /// Domyślna jednostka miary rezerwacji.
        /// </summary>
        public String UnitDefault { get; set; }

        /// <summary>
        /// Ilość rezerwacji przeliczona na jednostkę miary domyślną dla towaru.
        /// </summary>
        public double QuantityDay { get; set; }

        /// <summary>
        /// Cena jednostkowa rezerwacji w jednostce miary domyślnej dla towaru.
        /// </summary>
        public double PriceDay { get; set; }

        /// <summary>
        /// Wartość rezerwacji.
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Wartość rezerwacji w formie stringa (w zależności od przekroczenia stanu lub nie, string może zawierać ewentualne wyjątkowe znaki oddzielające tysiące).
        /// </summary>
        public String ValueStr { get; set; }

        /// <summary>
        /// Cena jednostkowa z rezerwacji.
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        /// Towar rezerwacji.
        /// </summary>
        public String Product { get; set; }

        /// <summary>
        /// Kontrahent rezerwacji.
        /// </summary>
        public String Contractor { get; set; }

        /// <summary>
        /// Dokument z którego on pochodzi.
        /// </summary>
        public String Document { get; set; }

        /// <summary>
        /// Id towaru
        /// </summary>
        public int ProductId { get; set; }

        /// <summary>
        /// Id kontrahenta
        /// </summary>
        public int? ContractorId { get; set; }
    }
}
