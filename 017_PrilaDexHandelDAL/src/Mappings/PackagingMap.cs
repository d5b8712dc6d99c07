/*
 * Maps Packaging as one subtype stored in the shared HM.Products table, and writes go through the
 * HM Article procedures. Most properties get explicit column names, two unit-of-measure pairs are
 * flattened into prefixed columns, and pricing and inventory members are kept out of the database.
 */
using PrilaDex.Handel.BusinessLayer.Entities.Products;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class PackagingMap : EntityTypeConfiguration<Packaging>
    {
        public PackagingMap() : base()
        {
            Map
            (
                m =>
                {
                    // Subtype is the discriminator: queries for Packaging filter on Subtype 5 and
                    // inserts write 5, so changing this value would hide existing rows from this
                    // type.
                    m.Requires("Subtype").HasValue(5);
                    m.ToTable("Products", "HM");
                }
            );

            // Insert, update and delete all have explicit names, so Entity Framework calls these
            // HM procedures for every write instead of generating SQL.
            MapToStoredProcedures
            (
                m =>
                    m.Insert(p => p.HasName("Article_Insert", "HM"))
                        .Update(p => p.HasName("Article_Update", "HM"))
                        .Delete(p => p.HasName("Article_Delete", "HM"))
            );


            Property(c => c.VatRateId).HasColumnName("VatRateId");
            // VatRate is optional and has no collection on the VatRate side, so a packaging item
            // may exist without a VAT rate.
            HasOptional(c => c.VatRate).WithMany();

            Property(c => c.PKWiU).HasColumnName("PKWiU");
            Property(c => c.PCN).HasColumnName("PCN");

            Property(c => c.FkAccount).HasColumnName("FkAccount");
            Property(c => c.AccountingParameterType).HasColumnName("AccountingParameterType");

            Property(c => c.FiscalName).HasColumnName("FiscalName");
            Property(c => c.UnitOfMeassure).HasColumnName("UnitOfMeassure");
            // The nested Symbol and ConversionFactor of each additional unit are stored as flat
            // UoM1 and UoM2 columns.
            Property(c => c.AdditionalUoM1.Symbol).HasColumnName("UoM1Symbol");
            Property(c => c.AdditionalUoM1.ConversionFactor).HasColumnName("UoM1ConversionFactor");
            Property(c => c.AdditionalUoM2.Symbol).HasColumnName("UoM2Symbol");
            Property(c => c.AdditionalUoM2.ConversionFactor).HasColumnName("UoM2ConversionFactor");
            Property(c => c.UnitOfMeassureDef).HasColumnName("UnitOfMeassureDef");
            Property(c => c.ConversionFactorUoMDef).HasColumnName("ConversionFactorUoMDef");
            Property(c => c.DefaultUnitOfMeassure).HasColumnName("DefaultUnitOfMeassure");
            Property(c => c.MinState).HasColumnName("MinState");
            Property(c => c.MaxState).HasColumnName("MaxState");
            Property(c => c.Rounding).HasColumnName("Rounding");
            Property(c => c.IsPriceNegotiable).HasColumnName("IsPriceNegotiable");
            
            Property(c => c.ConversionFactorKg).HasColumnName("ConversionFactorKg");
            Property(c => c.ConversionFactorAUoMIntrastat).HasColumnName("ConversionFactorAUoMIntrastat");
            Property(c => c.AUoMIntrastat).HasColumnName("AUoMIntrastat");
            Property(c => c.IntrastatConversionType).HasColumnName("IntrastatConversionType");
            Property(c => c.ReverseCharge).HasColumnName("ReverseCharge");

            // Ignored members have no column, so Entity Framework neither loads nor saves them;
            // after a query they hold only what the entity itself sets.
            Ignore(c => c.AdditionalUoMs);
            Ignore(c => c.SellingPrices);
            Ignore(c => c.BasePrice);
            Ignore(c => c.PurchaseCurrencyPrice);
            Ignore(c => c.PurchasePlnPrice);
            Ignore(c => c.AdditionalPriceParameter);
            Ignore(c => c.Duty);
            Ignore(c => c.Excise);

            Ignore(c => c.SkipInventoryTurnover);
        }
    }        
}
