/*
 * Maps PaymentForm to the HM.PaymentForm table, keyed on Id. Each property is bound to an explicit
 * column name.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class PaymentFormMap : EntityTypeConfiguration<PaymentForm>
    {
        public PaymentFormMap()
        {
            ToTable("PaymentForm", "HM");
            HasKey(c => c.Id);
            // Most columns are lower case while the properties are Pascal case, and only Name
            // keeps the same spelling. These strings override the naming convention and must match
            // the table's columns.
            Property(c => c.Id).HasColumnName("id");
            Property(c => c.Name).HasColumnName("Name");
            Property(c => c.Active).HasColumnName("active");
            Property(c => c.RegistryType).HasColumnName("registryType");
            Property(c => c.Long).HasColumnName("long");
            Property(c => c.Flag).HasColumnName("flag");
            Property(c => c.Super).HasColumnName("super");
            Property(c => c.SubTyp).HasColumnName("subtyp");
            Property(c => c.Klient).HasColumnName("klient");
            Property(c => c.Typplksef).HasColumnName("typplksef");
        }
    }
}
