namespace Symfonia.MF.Reports.Models.Order
{
    /// <summary>A serial (or lot) number of an order's product with the quantity planned and made under it.</summary>
    public class NumberSerial
    {
        public int IdNumber { get; set; }

        public int IdOrder { get; set; }

        public string Number { get; set; }

        public decimal QtyPlanned { get; set; }

        public decimal QtyMaked { get; set; }

        /// <summary>Whether the number is chosen on the screen.</summary>
        public bool IsSelected { get; set; }
    }
}
