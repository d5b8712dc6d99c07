/*
 * Maps ProductsSetWithPrice into the shared HM.Products table, where the Subtype column tells its
 * rows apart. Its inserts, updates and deletes go through stored procedures in the HM schema. Only
 * the listed columns are stored, and the price, unit and set-behaviour properties are left out of
 * the model, so EF never saves or loads them.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Products;
using PrilaDex.Handel.BusinessLayer.Entities.Prices;
using PrilaDex.Handel.BusinessLayer.Entities.Catalogs;
using System.Linq.Expressions;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class ProductsSetWithPriceMap : EntityTypeConfiguration<ProductsSetWithPrice>
    {
        public ProductsSetWithPriceMap()
        {
            Map(m =>
            {
                // Rows whose Subtype is 3 are read as this type, and ProductSetWithoutPrice uses 2
                // in the same table, so the two values must stay distinct.
                m.Requires("Subtype").HasValue(3);
                m.ToTable("Products", "HM");
            });
            MapToStoredProcedures(m =>
            {
                // EF calls these procedures instead of generating SQL, so their parameters must
                // match the mapped properties, and a newly mapped property needs matching
                // procedure changes.
                m.Insert(p => p.HasName("ProductSetWithPrice_Insert", "HM"))
                    .Update(p => p.HasName("ProductSetWithPrice_Update", "HM"))
                    .Delete(p => p.HasName("ProductSetWithPrice_Delete", "HM"));
            });

            Property(c => c.VatRateId).HasColumnName("VatRateId");
            // VatRate is optional and has no back-collection, so VatRateId may be null.
            HasOptional(c => c.VatRate).WithMany();

            Property(c => c.PKWiU).HasColumnName("PKWiU");
            Property(c => c.PCN).HasColumnName("PCN");
            Property(c => c.FkAccount).HasColumnName("FkAccount");
            Property(c => c.AccountingParameterType).HasColumnName("AccountingParameterType");
            Property(c => c.FiscalName).HasColumnName("FiscalName");
            Property(c => c.UnitOfMeassure).HasColumnName("UnitOfMeassure");
            Property(c => c.Rounding).HasColumnName("Rounding");
            Property(c => c.IsPriceNegotiable).HasColumnName("IsPriceNegotiable");
            Property(c => c.ReverseCharge).HasColumnName("ReverseCharge");

            // Ignored members get no column, and using them in a LINQ query sent to the database
            // fails.
            Ignore(c => c.AdditionalUoMs);
            Ignore(c => c.SellingPrices);
            Ignore(c => c.BasePrice);
            Ignore(c => c.PurchaseCurrencyPrice);
            Ignore(c => c.PurchasePlnPrice);
            Ignore(c => c.AdditionalPriceParameter);

            Ignore(c => c.Duty);
            Ignore(c => c.Excise);

            Ignore(c => c.IsPriceCalculatedFromElements);
            Ignore(c => c.IsConstant);
            Ignore(c => c.ShowElementsInReports);
            Ignore(c => c.AdditionalUoMs);
            Ignore(c => c.DefaultUnitOfMeassure);
        }
    }
}
