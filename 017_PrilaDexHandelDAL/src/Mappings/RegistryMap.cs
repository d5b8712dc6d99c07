/*
 * Maps CashRegistry to the HM.Registry table, keyed by Id, and binds each listed property to a
 * column of the same name.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;


namespace PrilaDex.Handel.Dal.Mappings
{
    public class RegistryMap : EntityTypeConfiguration<CashRegistry>
    {
        public RegistryMap()
        {
            this.HasKey(c => c.Id);
            // With no discriminator condition here, every row of HM.Registry is read as a
            // CashRegistry.
            this.Map(c => { c.ToTable("Registry", "HM"); });
            this.Property(c => c.Id).HasColumnName("Id");
            this.Property(c => c.Name).HasColumnName("Name");
            this.Property(c => c.Code).HasColumnName("Code");
            this.Property(c => c.Active).HasColumnName("Active");
            this.Property(c => c.RegistryType).HasColumnName("RegistryType");
            // IsOptional makes this column nullable, so a registry can be stored without a payment
            // form; the other properties keep the nullability EF gives their CLR types.
            this.Property(c => c.IdPaymentForm).HasColumnName("IdPaymentForm").IsOptional();
            this.Property(c => c.VatRegister).HasColumnName("VatRegister");
            this.Property(c => c.CurrencyShortcut).HasColumnName("CurrencyShortcut");
            this.Property(c => c.SingleCurrency).HasColumnName("SingleCurrency");
        }
    }
}
