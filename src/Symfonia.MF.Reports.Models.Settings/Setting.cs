using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Symfonia.MF.Reports.Models.Settings
{
    /// <summary>A setting of the terminal panel, by name (table MF.ProductionPanelSettings, kept by the Manufacturing settings screen).</summary>
    [Table("ProductionPanelSettings", Schema = "MF")]
    public class Setting
    {
        [Key]
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
