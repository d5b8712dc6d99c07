/*
 * Maps PurchaseVatRegister onto the object named PurchaseVatRegisterView in schema HM, with no
 * stored procedures configured.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    internal class PurchaseVatRegisterMap : EntityTypeConfiguration<PurchaseVatRegister>
    {
        public PurchaseVatRegisterMap()
        {
            ToTable("PurchaseVatRegisterView", "HM");
            HasKey(d => d.Id);

            Property(d => d.Flag).HasColumnName("Flag");
            Property(d => d.Code).HasColumnName("Code");
            Property(d => d.Name).HasColumnName("Name");

            // IsActive has no column, so its value never comes from the database.
            Ignore(d => d.IsActive);

            Property(d => d.Type).HasColumnName("Type");
        }
    }
}
