/*
 * One row of the card index of inventory document positions, holding quantities, product data and
 * money values for a single position.
 */
using PrilaDex.Common.Interfaces.Attributes;

namespace PrilaDex.Handel.Interfaces.DTO
{
    public class InventoryDocumentPositionsCardIndexDTO
    {
        public int Id { get; set; }
        public int Super { get; set; }
        public string Code { get; set; }
        public System.DateTime IssueDate { get; set; }
        public short lp { get; set; }
        public double Quantity { get; set; }
        public double InputQuantity { get; set; }
        public string jm { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        /// <summary>
        /// PriceJm and NetValue both reference the same CheckCanShowNettoColumn check as the
        /// document card index's Netto column, so the three money columns share one condition.
        /// </summary>
        [CardIndexColumnVisibilityCheck("CheckCanShowNettoColumn")]
        public double PriceJm { get; set; }
        [CardIndexColumnVisibilityCheck("CheckCanShowNettoColumn")]
        public double NetValue { get; set; }
        public string Buffer { get; set; }
    }
}
