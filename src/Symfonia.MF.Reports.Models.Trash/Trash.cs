namespace Symfonia.MF.Reports.Models.Trash
{
    /// <summary>A scrap line of a production order: the product expected as waste, its unit and the warehouse it goes to.</summary>
    public class Trash
    {
        public int Id { get; set; }

        public int? OrderId { get; set; }

        public int? ProductId { get; set; }

        public string ProductCode { get; set; }

        public string ProductName { get; set; }

        public decimal QTYPlanned { get; set; }

        public string ItemUoM { get; set; }

        public int? DestSiteId { get; set; }

        /// <summary>The price of a unit of the scrap, as the technology card values it.</summary>
        public decimal UnitPrice { get; set; }
    }
}
