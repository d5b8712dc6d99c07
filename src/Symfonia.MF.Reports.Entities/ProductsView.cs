using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Symfonia.MF.Reports.Entities
{
    /// <summary>A product (by the ERP's key HMID) with its register unit and the additional units, with their converters, it is counted in.</summary>
    [Table("ProductsView", Schema = "MF")]
    public class ProductsView
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int HMID { get; set; }

        public string UoM { get; set; }

        public decimal? Price { get; set; }

        public string UoMDef { get; set; }

        public string UoMAdd1 { get; set; }

        public string UoMAdd2 { get; set; }

        public decimal UoMDefConverter { get; set; }

        public decimal UoMAdd1Converter { get; set; }

        public decimal UoMAdd2Converter { get; set; }

        public string ItemCode { get; set; }

        public string ItemName { get; set; }

        public string Barcode { get; set; }

        public decimal? Length { get; set; }

        public decimal? Width { get; set; }

        public decimal? Height { get; set; }

        public decimal? Weight { get; set; }

        public decimal? Volume { get; set; }

        public int? DeliveryDays { get; set; }

        [Column("ItemGroupID")]
        public int? ItemGroupId { get; set; }

        /// <summary>The product's group (its code, name and default label).</summary>
        [ForeignKey(nameof(ItemGroupId))]
        public ProductionInventoryItemGroup ItemGroup { get; set; }
    }

    /// <summary>A group of products, with the label printed for its products by default.</summary>
    [Table("ProductionInventoryItemGroup", Schema = "MF")]
    public class ProductionInventoryItemGroup
    {
        [Key, Column("ID")]
        public int Id { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public int? DefaultProductLabelId { get; set; }

        [ForeignKey(nameof(DefaultProductLabelId))]
        public ProductionProductLabel DefaultProductLabel { get; set; }
    }
}
