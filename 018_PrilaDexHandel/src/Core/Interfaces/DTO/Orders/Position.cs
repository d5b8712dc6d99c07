/*
 * One order line with no logic. Quantity is a whole int while Price and Discount are doubles.
 * Nothing here combines them or checks their ranges.
 */
using System;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.Core.Interfaces.DTO.Orders
{
    public class Position
    {
        public int ProductId { get; set; }

        public int Quantity { get; set; }

        public double Price { get; set; }

        public short PricesType { get; set; }

        public double Discount { get; set; }

        public DateTime IssueDate { get; set; }

        public string Description { get; set; }
        public string Shortcut { get; set; }

        public int InventoryId { get; set; }

        public DocumentPositionIdentity ReservationDocumentIdentity { get; set; }

        public bool MakeReservation { get; set; }
    }
}
