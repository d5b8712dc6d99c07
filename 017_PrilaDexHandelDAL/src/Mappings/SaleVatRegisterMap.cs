/*
 * Maps VatRegister onto HM.SaleVatRegisterView, naming the Flag, Code, Name and Type columns
 * explicitly.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class SaleVatRegisterMap : EntityTypeConfiguration<VatRegister>
    {
        public SaleVatRegisterMap()
        {
            ToTable("SaleVatRegisterView", "HM");
            HasKey(d => d.Id);
            Property(d => d.Flag).HasColumnName("Flag");
            Property(d => d.Code).HasColumnName("Code");
            Property(d => d.Name).HasColumnName("Name");
            // IsActive has no column in this mapping, so EF never reads or writes it here.
            Ignore(d => d.IsActive);
            Property(d => d.Type).HasColumnName("Type");
        }
    }
}
