/*
 * One line of an inventory document: product, quantity in two units, price, net value, reservation
 * and accounting settings, with the product data loaded alongside.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    public class InventoryPositionDBO
    {
        private string description;

        public int Id { get; set; }

        public Guid Guid { get; set; }

        public int? DocumentId { get; set; }

        public short OrdinalNumber { get; set; }

        public int? ProductId { get; set; }

        public string ProductShortcut { get; set; }

        public string Description
        {
            get { return description; }
            // Trailing NUL characters are cut on set: "Nut\0\0" becomes "Nut", and null stays
            // null.
            set { description = value?.TrimEnd('\0'); }
        }

        public decimal Quantity { get; set; }

        public string UnitOfMeasurement { get; set; }

        public decimal EvidenceQuantity { get; set; }

        public string EvidenceUnitOfMeasurement { get; set; }

        public decimal Price { get; set; }

        public decimal ValueNet { get; set; }

        public short ReservationType { get; set; }
        
        public string AccountingPattern { get; set; }

        /// <summary>
        /// A short here, whereas the product info keeps its settlement method as the
        /// ProductSaleMethod enum.
        /// </summary>
        public short SettlementMethod { get; set; }

        public DocumentProductInfoDBO Product { get; set; }
    }
}
