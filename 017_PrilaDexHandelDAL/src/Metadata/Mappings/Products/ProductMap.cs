/*
 * Maps Product to table Products in schema HM, keyed by Id; most properties use same-named
 * columns, a few get explicit column names, and two stay out of the model.
 */
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Metadata.Mappings.Products
{
    public class ProductMap : EntityTypeConfiguration<Product>
    {
        public ProductMap()
        {
            ToTable("Products", "HM");

            HasKey(c => c.Id);

            Property(c => c.KindId);
            Property(c => c.CatalogId);
            Property(c => c.Shortcut);
            Property(c => c.Name);
            Property(c => c.Subtype);
            // SplitPayment is stored in column Mpp.
            Property(c => c.SplitPayment).HasColumnName("Mpp");
            Property(c => c.VatRateId);
            Property(c => c.UnitOfMeassure);
            Property(c => c.JPK_V7);
            Property(c => c.PCN);
            Property(c => c.PKWiU);
            // The first and second unit symbols and factors map to UoM1/UoM2 columns; the default
            // pair is named explicitly with its own names.
            Property(c => c.UnitOfMeassure1st).HasColumnName("UoM1Symbol");
            Property(c => c.ConversionFactorUoM1st).HasColumnName("UoM1ConversionFactor");
            Property(c => c.UnitOfMeassure2nd).HasColumnName("UoM2Symbol");
            Property(c => c.ConversionFactorUoM2nd).HasColumnName("UoM2ConversionFactor");
            Property(c => c.UnitOfMeassureDef).HasColumnName("UnitOfMeassureDef");
            Property(c => c.ConversionFactorUoMDef).HasColumnName("ConversionFactorUoMDef");

            Property(c => c.SaleMethod);
            Property(c => c.Flag);

            Property(c => c.Rounding);
            Property(c => c.IsActive);

            Property(c => c.Vat50);

            // Ignored properties are never read from or written to the table, so their values
            // exist only in memory.
            Ignore(c => c.NoEditOfSet);
            Ignore(c => c.PriceOfSetCalculatedBasedOfElements);

        }
    }
}
