using System.ComponentModel.DataAnnotations.Schema;

namespace Symfonia.MF.Reports.Entities
{
    /// <summary>A label template (a report layout) for products, by group; one of a group may be its default.</summary>
    [Table("ProductionProductLabel", Schema = "MF")]
    public class ProductionProductLabel
    {
        public int Id { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        /// <summary>The template's layout.</summary>
        public byte[] File { get; set; }

        public string Group { get; set; }

        public bool IsDefaultForSelectedGroup { get; set; }

        public string Comment { get; set; }

        [Column("Active")]
        public bool IsActive { get; set; }
    }
}
