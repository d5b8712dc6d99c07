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
    }
}
