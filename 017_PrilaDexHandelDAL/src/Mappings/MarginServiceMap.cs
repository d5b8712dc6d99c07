/*
 * Stores MarginService as rows of the shared HM.Products table, selected by a Subtype value, and
 * writes it through HM stored procedures instead of generated SQL. Scalar fields get explicit
 * column names, and two unit-of-measure complex members are flattened into UoM1/UoM2 columns.
 * VatRate is an optional reference, and the price, duty, excise and flag members are left
 * unmapped.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Products;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class MarginServiceMap : EntityTypeConfiguration<MarginService>
    {
        public MarginServiceMap()
        {
            // Table-per-hierarchy mapping: EF filters MarginService queries on Subtype and
            // materializes only rows holding the MarginService enum value, so other product types
            // stored in Products need different Subtype values.
            Map(m =>
                    {
                        m.Requires("Subtype").HasValue((int)Enums.ProductSubType.MarginService);
                        m.ToTable("Products", "HM");
                    });
            // EF calls these procedures for every insert, update and delete and passes the mapped
            // properties as parameters, so adding or removing a mapped property needs a matching
            // change to the procedure signatures.
            MapToStoredProcedures(m =>
                    {
                        m.Insert(p => p.HasName("MarginService_Insert", "HM"));
                        m.Update(p => p.HasName("MarginService_Update", "HM"));
                        m.Delete(p => p.HasName("MarginService_Delete", "HM"));
                    });

            this.Property(c => c.VatRateId)
                    .HasColumnName("VatRateId");
            // Calling WithMany() without an argument means the relationship has no collection
            // navigation on the VAT rate type.
            this.HasOptional(c => c.VatRate)
                    .WithMany();
            this.Property(c => c.PKWiU)
                    .HasColumnName("PKWiU");
            this.Property(c => c.PCN)
                    .HasColumnName("PCN");
            this.Property(c => c.FkAccount)
                    .HasColumnName("FkAccount");
            this.Property(c => c.AccountingParameterType)
                    .HasColumnName("AccountingParameterType");
            this.Property(c => c.FiscalName)
                    .HasColumnName("FiscalName");
            this.Property(c => c.UnitOfMeassure)
                    .HasColumnName("UnitOfMeassure");
            // AdditionalUoM1 and AdditionalUoM2 are complex members, so their Symbol and
            // ConversionFactor are stored in prefixed columns of the same Products row, not in a
            // separate table.
            this.Property(c => c.AdditionalUoM1.Symbol)
                    .HasColumnName("UoM1Symbol");
            this.Property(c => c.AdditionalUoM1.ConversionFactor)
                    .HasColumnName("UoM1ConversionFactor");
            this.Property(c => c.AdditionalUoM2.Symbol)
                    .HasColumnName("UoM2Symbol");
            this.Property(c => c.AdditionalUoM2.ConversionFactor)
                    .HasColumnName("UoM2ConversionFactor");
            this.Property(c => c.UnitOfMeassureDef)
                    .HasColumnName("UnitOfMeassureDef");
            this.Property(c => c.ConversionFactorUoMDef)
                    .HasColumnName("ConversionFactorUoMDef");
            this.Property(c => c.DefaultUnitOfMeassure)
                    .HasColumnName("DefaultUnitOfMeassure");
            this.Property(c => c.MinState)
                    .HasColumnName("MinState");
            this.Property(c => c.MaxState)
                    .HasColumnName("MaxState");
            this.Property(c => c.Rounding)
                    .HasColumnName("Rounding");
            this.Property(c => c.IsPriceNegotiable)
                    .HasColumnName("IsPriceNegotiable");
            this.Property(c => c.AgriculturalPromotionFundId)
                    .HasColumnName("AgriculturalPromotionFundId");
            this.Property(c => c.ConversionFactorKg)
                    .HasColumnName("ConversionFactorKg");
            this.Property(c => c.ConversionFactorAUoMIntrastat)
                    .HasColumnName("ConversionFactorAUoMIntrastat");
            this.Property(c => c.AUoMIntrastat)
                    .HasColumnName("AUoMIntrastat");
            this.Property(c => c.IntrastatConversionType)
                    .HasColumnName("IntrastatConversionType");
            this.Property(c => c.ReverseCharge)
                    .HasColumnName("ReverseCharge");

            // Ignored members have no column, so EF neither reads nor writes them, and after a
            // query they hold only what the entity itself sets.
            Ignore(c => c.AdditionalUoMs);
            Ignore(c => c.SellingPrices);
            Ignore(c => c.BasePrice);
            Ignore(c => c.PurchaseCurrencyPrice);
            Ignore(c => c.PurchasePlnPrice);
            Ignore(c => c.AdditionalPriceParameter);
            Ignore(c => c.Duty);
            Ignore(c => c.Excise);
            Ignore(c => c.ApplyVat50Deduction);
            Ignore(c => c.SkipInventoryTurnover);
        }
    }
}
