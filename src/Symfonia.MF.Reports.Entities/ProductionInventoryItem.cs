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

        public string DocNumber { get; set; }

        public int? PlanID { get; set; }

        [ForeignKey(nameof(PlanID))]
        public ProductionPlan ProductionPlan { get; set; }

        public int? OrderTypeID { get; set; }

        [ForeignKey(nameof(OrderTypeID))]
        public ProductionOrderType ProductionOrderType { get; set; }

        public int? ReceiptID { get; set; }

        /// <summary>The product the order makes.</summary>
        public int? ItemID { get; set; }

        [ForeignKey(nameof(ItemID))]
        public ProductsView ProductView { get; set; }

        /// <summary>The order's status (the values of OrderStatus).</summary>
        public int OrderStatus { get; set; }

        public int OptimisticLockField { get; set; }
    }

    /// <summary>A production plan that orders are made from.</summary>
    [Table("ProductionPlan", Schema = "MF")]
    public class ProductionPlan
    {
        [Column("ID")]
        public int Id { get; set; }
    }

    /// <summary>A type of production orders; a type of a department is for that department's workers.</summary>
    [Table("ProductionOrderType", Schema = "MF")]
    public class ProductionOrderType
    {
        [Column("ID")]
        public int Id { get; set; }

        public int? DepartmentID { get; set; }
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
