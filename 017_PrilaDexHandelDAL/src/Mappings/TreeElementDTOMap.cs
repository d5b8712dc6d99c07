/*
 * Maps TreeElementDTO onto table HM.XT, where most column names differ from the property names, so
 * every property is mapped explicitly.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.DTO;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class TreeElementDtoMap : EntityTypeConfiguration<TreeElementDTO>
    {
        public TreeElementDtoMap()
        {
            ToTable("XT", "HM");
            HasKey(c => c.Id);
            Property(c => c.Id).HasColumnName("id");
            Property(c => c.Flag).HasColumnName("flag");
            Property(c => c.SubType).HasColumnName("subtyp");
            Property(c => c.Type).HasColumnName("typ");
            Property(c => c.SuperId).HasColumnName("super");
            Property(c => c.Root).HasColumnName("root");
            Property(c => c.SubFolder).HasColumnName("podkatalog");
            Property(c => c.Content).HasColumnName("zawartosc");
            // Code and Name are limited to 40 and 100 characters, and EF validation rejects longer
            // values on SaveChanges; a 41-character Code, for example, fails.
            Property(c => c.Code).HasColumnName("kod").HasMaxLength(40);
            Property(c => c.Name).HasColumnName("nazwa").HasMaxLength(100);
            Property(c => c.Base).HasColumnName("baza");
            Property(c => c.Client).HasColumnName("klient");
            // Value is stored as SQL Server float, a double-precision column.
            Property(c => c.Value).HasColumnName("wartosc").HasColumnType("float");
            // Long1 maps to column "long" and Long2 to "long2", while Data1 and Data2 keep the
            // names data1 and data2.
            Property(c => c.Long1).HasColumnName("long");
            Property(c => c.Long2).HasColumnName("long2");
            Property(c => c.Data1).HasColumnName("data1");
            Property(c => c.Data2).HasColumnName("data2");
        }
    }
}
