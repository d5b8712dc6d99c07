using System;
using System.Collections.Generic;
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

        public int Number { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime? DueDate { get; set; }

        public decimal QTYPlanned { get; set; }

        /// <summary>The warehouse the product goes to.</summary>
        public int? DestSiteID { get; set; }

        public bool? EnableLotNumbers { get; set; }

        public bool? EnableSerialNumbers { get; set; }

        /// <summary>The pattern the serial (lot) numbers of the product are made by.</summary>
        public string SequencePattern { get; set; }

        /// <summary>The line of the parent order that this order makes a part for.</summary>
        public int? ParentOrderLineID { get; set; }

        public DateTime AdditionalDate { get; set; }

        public DateTime AdditionalDate2 { get; set; }

        public string AdditionalString1 { get; set; }

        public string AdditionalString2 { get; set; }

        public decimal AdditionalNum1 { get; set; }

        public decimal AdditionalNum2 { get; set; }

        public bool AdditionalBool1 { get; set; }

        public bool AdditionalBool2 { get; set; }

        public string AdditionalCmbValue1 { get; set; }

        public string AdditionalCmbValue2 { get; set; }

        [InverseProperty(nameof(ProductionOrderOperation.ProductionOrder))]
        public ICollection<ProductionOrderOperation> ProductionOrderOperations { get; set; } = new List<ProductionOrderOperation>();

        [InverseProperty(nameof(ProductionOrderAdditionalField.ProductionOrder))]
        public ICollection<ProductionOrderAdditionalField> AdditionalFields { get; set; } = new List<ProductionOrderAdditionalField>();

        public int? PlanID { get; set; }

        [ForeignKey(nameof(PlanID))]
        public ProductionPlan ProductionPlan { get; set; }

        /// <summary>The plan line the order was generated for.</summary>
        public int? PlanDetailID { get; set; }

        [ForeignKey(nameof(PlanDetailID))]
        public ProductionPlanDetail PlanDetail { get; set; }

        public string ItemUoM { get; set; }

        public int? OrderTypeID { get; set; }

        [ForeignKey(nameof(OrderTypeID))]
        public ProductionOrderType ProductionOrderType { get; set; }

        public int? ReceiptID { get; set; }

        [ForeignKey(nameof(ReceiptID))]
        public ProductionReceipt Receipt { get; set; }

        public string Comments { get; set; }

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

        public string DocNumber { get; set; }

        [InverseProperty(nameof(ProductionPlanDemand.ProductionPlan))]
        public ICollection<ProductionPlanDemand> Demands { get; set; } = new List<ProductionPlanDemand>();
    }

    /// <summary>A demand of a production plan; a demand of a sales order keeps the order's line.</summary>
    [Table("ProductionPlanDemand", Schema = "MF")]
    public class ProductionPlanDemand
    {
        [Column("ID")]
        public int Id { get; set; }

        public int? PlanID { get; set; }

        [ForeignKey(nameof(PlanID))]
        public ProductionPlan ProductionPlan { get; set; }

        public int? SalesOrderLineID { get; set; }

        /// <summary>The plan line (product) the demand belongs to.</summary>
        [Column("DetailID")]
        public int? PlanDetailID { get; set; }

        [ForeignKey(nameof(PlanDetailID))]
        public ProductionPlanDetail PlanDetail { get; set; }

        /// <summary>The ERP's product (HM.TW) demanded.</summary>
        public int? ItemID { get; set; }

        public decimal QTYRequired { get; set; }

        public DateTime? DueDate { get; set; }

        /// <summary>Whether the demand is the one the current reservation serves first.</summary>
        public bool IsCurrentReservation { get; set; }
    }

    /// <summary>A line (product) of a production plan; a semi-product's line points at the line of the product it goes into.</summary>
    [Table("ProductionPlanDetail", Schema = "MF")]
    public class ProductionPlanDetail
    {
        [Column("ID")]
        public int Id { get; set; }

        public int? MasterProductID { get; set; }

        /// <summary>The line of the product this line's product goes into.</summary>
        [ForeignKey(nameof(MasterProductID))]
        public ProductionPlanDetail MasterProduct { get; set; }

        [InverseProperty(nameof(ProductionPlanDemand.PlanDetail))]
        public ICollection<ProductionPlanDemand> Demands { get; set; } = new List<ProductionPlanDemand>();
    }

    /// <summary>A type of production orders; a type of a department is for that department's workers.</summary>
    [Table("ProductionOrderType", Schema = "MF")]
    public class ProductionOrderType
    {
        [Column("ID")]
        public int Id { get; set; }

        public int? DepartmentID { get; set; }

        [Column("Code")]
        public string Code { get; set; }

        /// <summary>How the received product is reserved for the plan's sales orders (0 none, 10 by due date, 20 by quantity, 30 both).</summary>
        public int LadderReservation { get; set; }
        /// <summary>The ERP document type (MF.vExtStockDocTypes) of the type's income of product.</summary>
        public int? InventoryDocIN { get; set; }

        /// <summary>The ERP document type of the type's issue of materials.</summary>
        public int? InventoryDocOUT { get; set; }

        /// <summary>The ERP document type of the type's income of scrap.</summary>
        public int? InventoryTrashDocIN { get; set; }
    }

    /// <summary>A recipe: what a product is made of and how.</summary>
    [Table("ProductionReceipt", Schema = "MF")]
    public class ProductionReceipt
    {
        [Column("ID")]
        public int Id { get; set; }

        public decimal UnitPrice { get; set; }

        /// <summary>The group of the technology card (1 semi-product, 2 product), which picks the numbering of its deliveries.</summary>
        public int ReceiptGroup { get; set; }

        /// <summary>The decimal places of the recipe's quantities.</summary>
        public int QTYPrecision { get; set; }

        public string Comments { get; set; }
    }

    /// <summary>An additional field of the production module (its caption and kind).</summary>
    [Table("ProductionAdditionalFields", Schema = "MF")]
    public class ProductionAdditionalField
    {
        [Column("ID")]
        public int Id { get; set; }

        public string Type { get; set; }

        public string Caption { get; set; }
    }

    /// <summary>The value of an additional field on a production order.</summary>
    [Table("ProductionOrderAdditionalFields", Schema = "MF")]
    public class ProductionOrderAdditionalField
    {
        [Column("ID")]
        public int Id { get; set; }

        [Column("OrderID")]
        public int? OrderId { get; set; }

        [ForeignKey(nameof(OrderId))]
        public ProductionOrder ProductionOrder { get; set; }

        [Column("AdditionalFieldsID")]
        public int? AdditionalFieldId { get; set; }

        [ForeignKey(nameof(AdditionalFieldId))]
        public ProductionAdditionalField AdditionalField { get; set; }

        public string Value { get; set; }
    }

    /// <summary>A scrap line of a production order: a product expected to come out as waste and where it goes.</summary>
    [Table("ProductionOrderTrash", Schema = "MF")]
    public class ProductionOrderTrash
    {
        [Column("ID")]
        public int Id { get; set; }

        [Column("OrderID")]
        public int? OrderId { get; set; }

        [Column("ItemID")]
        public int? ProductId { get; set; }

        [ForeignKey(nameof(ProductId))]
        public ProductionInventoryItem Product { get; set; }

        public decimal QTYPlanned { get; set; }

        public decimal UnitQTY { get; set; }

        public string ItemUoM { get; set; }

        public int? DestSiteID { get; set; }

        public decimal UnitPrice { get; set; }
    }
}
