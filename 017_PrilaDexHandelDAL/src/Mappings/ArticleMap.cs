/*
 * Maps Article entities to rows of the shared HM.Products table, telling them apart by a Subtype
 * discriminator column, and sends inserts, updates and deletes through named stored procedures in
 * the HM schema. Scalar properties get explicit column names. The two additional units of measure
 * are flattened into columns of the same row. Price, duty, excise and several other properties are
 * left out of the database entirely.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Products;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Prices;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class ArticleMap : EntityTypeConfiguration<Article>
    {
        public ArticleMap()
        {
            Map(m =>
            {
                // Table-per-hierarchy discriminator: only rows whose Subtype equals the integer
                // value of ProductType.Article are materialized as Article, so other product
                // subtypes sharing the table stay separate.
                m.Requires("Subtype").HasValue((int)PrilaDex.Handel.BusinessLayer.Entities.Products.Parameters.ProductType.Article);
                m.ToTable("Products", "HM");
            });

            // Once stored procedures are mapped, EF executes these procedures for writes instead
            // of generating INSERT, UPDATE and DELETE statements itself.
            MapToStoredProcedures(m =>
            {
                m.Insert(p => p.HasName("Article_Insert", "HM"));
                m.Update(p => p.HasName("Article_Update", "HM"));
                m.Delete(p => p.HasName("Article_Delete", "HM"));
            });

            this.Property(c => c.VatRateId).HasColumnName("VatRateId");
            // The VatRate reference is optional, so an article may have no rate, and the rate side
            // gets no collection pointing back to articles.
            this.HasOptional(c => c.VatRate).WithMany();

            this.Property(c => c.PKWiU).HasColumnName("PKWiU");
            this.Property(c => c.PCN).HasColumnName("PCN");
            this.Property(c => c.FkAccount).HasColumnName("FkAccount");
            this.Property(c => c.AccountingParameterType).HasColumnName("AccountingParameterType");
            this.Property(c => c.FiscalName).HasColumnName("FiscalName");

            this.Property(c => c.UnitOfMeassure).HasColumnName("UnitOfMeassure");
            // The Symbol and ConversionFactor of each AdditionalUoM complex value are stored as
            // UoM1- or UoM2-prefixed columns on the product row, not in a separate table.
            this.Property(c => c.AdditionalUoM1.Symbol).HasColumnName("UoM1Symbol");
            this.Property(c => c.AdditionalUoM1.ConversionFactor).HasColumnName("UoM1ConversionFactor");
            this.Property(c => c.AdditionalUoM2.Symbol).HasColumnName("UoM2Symbol");
            this.Property(c => c.AdditionalUoM2.ConversionFactor).HasColumnName("UoM2ConversionFactor");
            this.Property(c => c.UnitOfMeassureDef).HasColumnName("UnitOfMeassureDef");
            this.Property(c => c.ConversionFactorUoMDef).HasColumnName("ConversionFactorUoMDef");
            this.Property(c => c.DefaultUnitOfMeassure).HasColumnName("DefaultUnitOfMeassure");

            this.Property(c => c.MinState).HasColumnName("MinState");
            this.Property(c => c.MaxState).HasColumnName("MaxState");
            this.Property(c => c.Rounding).HasColumnName("Rounding");
            this.Property(c => c.IsPriceNegotiable).HasColumnName("IsPriceNegotiable");
            this.Property(c => c.AgriculturalPromotionFundId).HasColumnName("AgriculturalPromotionFundId");
            this.Property(c => c.ConversionFactorKg).HasColumnName("ConversionFactorKg");
            this.Property(c => c.ConversionFactorAUoMIntrastat).HasColumnName("ConversionFactorAUoMIntrastat");
            this.Property(c => c.AUoMIntrastat).HasColumnName("AUoMIntrastat");
            this.Property(c => c.IntrastatConversionType).HasColumnName("IntrastatConversionType");
            this.Property(c => c.ReverseCharge).HasColumnName("ReverseCharge");


            // Ignored properties have no column, so this mapping neither saves nor loads their
            // values; anything they hold must be supplied outside this mapping.
            this.Ignore(c => c.AdditionalUoMs);
            this.Ignore(c => c.SellingPrices);
            this.Ignore(c => c.BasePrice);
            this.Ignore(c => c.PurchaseCurrencyPrice);
            this.Ignore(c => c.PurchasePlnPrice);
            this.Ignore(c => c.AdditionalPriceParameter);
            this.Ignore(c => c.Duty);
            this.Ignore(c => c.Excise);
            this.Ignore(c => c.ApplyVat50Deduction);
            this.Ignore(c => c.SkipInventoryTurnover);
        }
    }
}
