using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Symfonia.MF.Reports.Entities
{
    /// <summary>A product of the production module (the ERP's product by its key HMID).</summary>
    [Table("ProductionInventoryItem", Schema = "MF")]
    public class ProductionInventoryItem
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int HMID { get; set; }

        public string ItemCode { get; set; }

        public string ItemName { get; set; }

        public string UoM { get; set; }
    }

    [Table("ProductionOrder", Schema = "MF")]
    public class ProductionOrder
    {
        [Column("ID")]
        public int Id { get; set; }

        public int? ReceiptID { get; set; }
    }

    /// <summary>A recipe: what a product is made of and how.</summary>
    [Table("ProductionReceipt", Schema = "MF")]
    public class ProductionReceipt
    {
        [Column("ID")]
        public int Id { get; set; }

        public decimal UnitPrice { get; set; }
    }
}
