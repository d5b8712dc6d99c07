using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Symfonia.MF.Reports.Entities
{
    /// <summary>An entry of the ERP's settings table HM.INIFILE: a text value by file, section and key.</summary>
    [Table("INIFILE", Schema = "HM")]
    public class INIFILE
    {
        [System.ComponentModel.DataAnnotations.Key, Column("plik", Order = 0)]
        public string File { get; set; }

        [System.ComponentModel.DataAnnotations.Key, Column("sekcja", Order = 1)]
        public string Section { get; set; }

        [System.ComponentModel.DataAnnotations.Key, Column("klucz", Order = 2)]
        public string Key { get; set; }

        [Column("napis")]
        public string Info { get; set; }
    }
}
