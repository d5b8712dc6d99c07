/*
 * Maps Service as one subtype stored in HM.Products, picked out by Subtype 1, with writes sent to
 * Service stored procedures. Most properties bind to same-named columns. The two extra units of
 * measure are flattened into prefixed columns. Price and other listed members are ignored, so they
 * are neither read nor written.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Products;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class ServiceMap : EntityTypeConfiguration<Service>
    {
        public ServiceMap()
        {
            this.Map(m =>
            {
                // Rows with any other Subtype value are not loaded as Service.
                m.Requires("Subtype").HasValue(1);
                m.ToTable("Products", "HM");
            });

            this.MapToStoredProcedures(m =>
            {
                m.Insert(p => p.HasName("Service_Insert", "HM"))
                .Update(p => p.HasName("Service_Update", "HM"))
                .Delete(p => p.HasName("Service_Delete", "HM"));
            });

            this.Property(c => c.VatRateId).HasColumnName("VatRateId");
            // VatRate is optional and has no back-collection on VatRate; EF's naming convention
            // pairs it with VatRateId as the foreign key.
            this.HasOptional(c => c.VatRate).WithMany();
            this.Property(c => c.PKWiU).HasColumnName("PKWiU");
            this.Property(c => c.PCN).HasColumnName("PCN");
            this.Property(c => c.FkAccount).HasColumnName("FkAccount");
            this.Property(c => c.AccountingParameterType).HasColumnName("AccountingParameterType");
            this.Property(c => c.FiscalName).HasColumnName("FiscalName");
            this.Property(c => c.UnitOfMeassure).HasColumnName("UnitOfMeassure");
            // Mapping the members of AdditionalUoM1 and AdditionalUoM2 stores each unit as Symbol
            // and ConversionFactor columns inside the Products row.
            this.Property(c => c.AdditionalUoM1.Symbol).HasColumnName("UoM1Symbol");
            this.Property(c => c.AdditionalUoM1.ConversionFactor).HasColumnName("UoM1ConversionFactor");
            this.Property(c => c.AdditionalUoM2.Symbol).HasColumnName("UoM2Symbol");
            this.Property(c => c.AdditionalUoM2.ConversionFactor).HasColumnName("UoM2ConversionFactor");
            this.Property(c => c.UnitOfMeassureDef).HasColumnName("UnitOfMeassureDef");
            this.Property(c => c.ConversionFactorUoMDef).HasColumnName("ConversionFactorUoMDef");
            this.Property(c => c.DefaultUnitOfMeassure).HasColumnName("DefaultUnitOfMeassure");
            this.Property(c => c.Rounding).HasColumnName("Rounding");
            this.Property(c => c.IsPriceNegotiable).HasColumnName("IsPriceNegotiable");
            this.Property(c => c.AgriculturalPromotionFundId).HasColumnName("AgriculturalPromotionFundId");
            this.Property(c => c.ReverseCharge).HasColumnName("ReverseCharge");
            // Ignored members have no column, so their values are not saved and must be filled by
            // other code after loading.
            this.Ignore(c => c.AdditionalUoMs);
            this.Ignore(c => c.SellingPrices);
            this.Ignore(c => c.BasePrice);
            this.Ignore(c => c.PurchaseCurrencyPrice);
            this.Ignore(c => c.PurchasePlnPrice);
            this.Ignore(c => c.AdditionalPriceParameter);
            this.Ignore(c => c.Duty);
            this.Ignore(c => c.Excise);
            this.Ignore(c => c.ApplyVat50Deduction);
        }
    }
}
