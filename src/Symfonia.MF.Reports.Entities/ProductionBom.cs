using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Symfonia.MF.Reports.Entities
{
    /// <summary>A warehouse of the production module: its ID is the ERP's warehouse (HM.KH) it stands for.</summary>
    [Table("ProductionSites", Schema = "MF")]
    public class ProductionSite
    {
        [Key, Column("ID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        public string Description { get; set; }

        public bool UseInProduction { get; set; }

        [Column("ExtSiteID")]
        public int? ExtSiteId { get; set; }

        /// <summary>The ERP's warehouse (its code and name).</summary>
        [ForeignKey(nameof(ExtSiteId))]
        public ErpWarehouse KH { get; set; }
    }

    /// <summary>A warehouse as the ERP keeps it.</summary>
    [Table("KH", Schema = "HM")]
    public class ErpWarehouse
    {
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        [Column("kod")]
        public string Code { get; set; }

        [Column("nazwa")]
        public string Name { get; set; }

        /// <summary>The kind of the row (105 a warehouse, 108 a department ...).</summary>
        [Column("typ")]
        public int Type { get; set; }

        [Column("flag")]
        public short Flag { get; set; }
    }

    /// <summary>A delivery (lot) of a product in a warehouse, as the ERP keeps it, with the quantity left of it.</summary>
    [Table("DW", Schema = "HM")]
    public class DW
    {
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        [Column("kod")]
        public string Code { get; set; }

        [Column("idtw")]
        public int ProductId { get; set; }

        [Column("magazyn")]
        public int InventoryId { get; set; }

        [Column("numer")]
        public string Number { get; set; }

        /// <summary>The receipt document the delivery came in on (null: not a receipt's delivery).</summary>
        [Column("iddkpz")]
        public int? Iddkpz { get; set; }

        /// <summary>The quantity of the delivery still available.</summary>
        [Column("iloscdosp")]
        public decimal ProductState { get; set; }

        [Column("cena")]
        public decimal? Price { get; set; }

        [Column("data")]
        public DateTime? Date { get; set; }

        /// <summary>Whether the delivery's document is in the buffer (0: it is not).</summary>
        [Column("bufor")]
        public int Bufor { get; set; }
    }

    /// <summary>A link of a stock document line with a delivery as the ERP keeps it (HM.PW): the quantity of the
    /// delivery that the line took or brought, by the kind of the link.</summary>
    [Table("PW", Schema = "HM")]
    public class PW
    {
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        /// <summary>The document line (HM.MZ).</summary>
        [Column("idmg")]
        public int? InventoryDocumentPositionId { get; set; }

        [Column("iddw")]
        public int DeliveryId { get; set; }

        [Column("typ")]
        public int Type { get; set; }

        [Column("ilosc")]
        public double Quantity { get; set; }
    }

    /// <summary>The stock of a product in a warehouse.</summary>
    [Table("vExtItemsQTY", Schema = "MF")]
    public class VExtItemsQTY
    {
        [Key, Column(Order = 0)]
        public int ItemID { get; set; }

        [Key, Column(Order = 1)]
        public int SiteID { get; set; }

        public decimal? QTY { get; set; }
    }

    /// <summary>A material line of a production order's bill of materials.</summary>
    [Table("ProductionOrderBOM", Schema = "MF")]
    public class ProductionOrderBom
    {
        [Column("ID")]
        public int Id { get; set; }

        [Column("OrderID")]
        public int OrderId { get; set; }

        [Column("ItemID")]
        public int ItemId { get; set; }

        [Column("SourceSiteID")]
        public int? SourceSiteId { get; set; }

        [Column("LP")]
        public int Lp { get; set; }

        public decimal? UnitPrice { get; set; }

        public string ItemUoM { get; set; }

        public string Comments { get; set; }
    }

    /// <summary>
    /// A line of an order's bill of materials as the terminal lists it (without corrections and
    /// assemblies): the product, the warehouse it is issued from and the operation it is used in.
    /// </summary>
    [Table("vMFPanelsOrderBoms", Schema = "MF")]
    public class VMFPanelsOrderBom
    {
        [Key, Column("ID")]
        public int Id { get; set; }

        [Column("OrderID")]
        public int OrderId { get; set; }

        [Column("LP")]
        public int Lp { get; set; }

        [Column("ItemID")]
        public int ItemId { get; set; }

        [ForeignKey(nameof(ItemId))]
        public ProductsView Product { get; set; }

        [Column("SourceSiteID")]
        public int? SourceSiteId { get; set; }

        public string ItemUoM { get; set; }

        public string Comments { get; set; }

        [Column("OrderOperationID")]
        public int? OrderOperationId { get; set; }

        [ForeignKey(nameof(OrderOperationId))]
        public ProductionOrderOperation ProductionOrderOperation { get; set; }
    }
}
