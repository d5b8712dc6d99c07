using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Symfonia.MF.Reports.Entities
{
    /// <summary>A parameter of the production module, by its key.</summary>
    [Table("ProductionSysSettings", Schema = "MF")]
    public class ProductionSysSetting
    {
        [Key, Column("SettingID")]
        public string Key { get; set; }

        [Column("SettingValue")]
        public string Value { get; set; }
    }
}
