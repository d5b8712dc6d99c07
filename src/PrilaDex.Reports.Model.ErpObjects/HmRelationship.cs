using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaDex.Reports.Model.ErpObjects
{
    /// <summary>
    /// A row of the ERP's relationship table HM.ZZ: Type says what Id1 (of table Base1) and Id2 (of table
    /// Base2) are (99 a user's right to a department, 101 to a warehouse, 102/103 a user's default warehouse
    /// and department). The other columns take the values that 020's grants insert.
    /// </summary>
    [Table("ZZ", Schema = "HM")]
    public class HmRelationship
    {
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Column("typ")]
        public short Type { get; set; }

        [Column("baza1")]
        public short Base1 { get; set; }

        [Column("baza2")]
        public short Base2 { get; set; }

        [Column("id1")]
        public int Id1 { get; set; }

        [Column("id2")]
        public int Id2 { get; set; }

        [Column("flag")]
        public short Flag { get; set; }

        [Column("subtyp")]
        public short SubType { get; set; }

        [Column("kod1")]
        public string Code1 { get; set; } = string.Empty;

        [Column("kod2")]
        public string Code2 { get; set; } = string.Empty;

        [Column("ilosc")]
        public decimal Quantity { get; set; }

        [Column("ilosc2")]
        public decimal Quantity2 { get; set; }

        [Column("cena")]
        public decimal Price { get; set; }

        [Column("waluta")]
        public string Currency { get; set; } = string.Empty;

        [Column("opis")]
        public string Description { get; set; } = string.Empty;

        [Column("baza3")]
        public short Base3 { get; set; }

        [Column("magazyn")]
        public int Inventory { get; set; }
    }
}
