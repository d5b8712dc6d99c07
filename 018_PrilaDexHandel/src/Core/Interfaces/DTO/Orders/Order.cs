/*
 * Order document data with no logic: buyer and recipient parties, addresses, optional dates and
 * ids, and the order's positions. The constructor gives Positions an empty list, so callers can
 * add positions without a null check. Assigning the property later can still replace the list or
 * set it to null.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Core.Interfaces.DTO.Orders
{
    public class Order
    {
        public Order()
        {
            Positions = new List<Position>();
        }

        public int DocumentId { get; set; }

        public DateTime? MaturityDate { get; set; }

        public DateTime? PurchaseDate { get; set; }

        public Contractor Buyer { get; set; }
        public Address BuyerAddress { get; set; }

        public Contractor Recipient { get; set; }
        public string RecipientName { get; set; }
        public Address DeliveryAddress { get; set; }
        
        public int DocumentTypeId { get; set; } // Typ =5 - zamówienie odbiorcy

        public int DocumentNumerationId { get; set; }

        public int? InventoryId { get; set; }

        public int? DepartmentId { get; set; }

        public int? PaymentType { get; set; }

        public int? PaymentRegistry { get; set; }

        public string Description { get; set; }

        public IList<Position> Positions { get; set; }

        /// <summary>
        /// A single Position object, held apart from the Positions list.
        /// </summary>
        public Position PurchaseCost { get; set; }

        public string Note { get; set; }
    }
}
