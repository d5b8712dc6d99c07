/*
 * Maps the AccountingPosition entity onto table DP in schema HM for the Entity Framework 6 Code
 * First model. Each scalar property is bound to an explicitly named column. The Document and
 * Product references are stored through foreign key columns that exist only in the mapping and not
 * as entity properties. None of these settings apply until an instance is added to a
 * DbModelBuilder's configurations.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Configuration;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class AccountingPositionMap : EntityTypeConfiguration<AccountingPosition>
    {
        public AccountingPositionMap()
        {
            // Passing the schema as the second argument keeps EF from using its default dbo schema
            // and its pluralized class-name table convention.
            ToTable("DP", "HM");
            // Id has no HasColumnName call, so the key column keeps the property name.
            HasKey(c => c.Id);

            Property(c => c.Flag).HasColumnName("flag");
            Property(c => c.Subtype).HasColumnName("subtyp");
            Property(c => c.Type).HasColumnName("typ");

            // WithMany() with no argument means Document has no collection pointing back to
            // positions. MapKey makes column super a hidden foreign key, so the id is reached only
            // through the Document navigation, and null means no document.
            HasOptional(c => c.Document).WithMany().Map(c => { c.MapKey("super"); });

            Property(c => c.NumberInDocument).HasColumnName("lp");
            // ContractorId is an ordinary scalar column here, so the model defines no relationship
            // or navigation for it.
            Property(c => c.ContractorId).HasColumnName("idkh");

            // Product uses the same hidden-key pattern as Document, with idtw as its column.
            HasOptional(c => c.Product).WithMany().Map(f => { f.MapKey("idtw"); });

            Property(c => c.Shortcut).HasColumnName("kod");
            Property(c => c.IssueDate).HasColumnName("data");
            Property(c => c.Description).HasColumnName("opis");
            Property(c => c.Quantity).HasColumnName("ilosc");
            Property(c => c.UnitOfMeasure).HasColumnName("jm");
            Property(c => c.VatRate).HasColumnName("stvat");
            Property(c => c.PricesGroup).HasColumnName("grupacen");
            Property(c => c.BasePrice).HasColumnName("cenaBaza");
            Property(c => c.Currency).HasColumnName("waluta");
            Property(c => c.BasePricePln).HasColumnName("cenaBazaPl");
            Property(c => c.Price).HasColumnName("cena");
            Property(c => c.NetValue).HasColumnName("wartNetto");
            Property(c => c.VatValue).HasColumnName("wartVat");
            Property(c => c.ProductValue).HasColumnName("wartTowaru");
            // CorrectedPositionId here and OriginalDocumentId below are plain columns, so EF does
            // not load any related row through them.
            Property(c => c.CorrectedPositionId).HasColumnName("idpozkoryg");
            Property(c => c.ProductBasePrice).HasColumnName("cenabaztow");
            Property(c => c.BasePriceCurrency).HasColumnName("walcenybaz");
            Property(c => c.VatRegister).HasColumnName("rejestrVAT");
            Property(c => c.VatRegister2).HasColumnName("rejestrVAT2");
            Property(c => c.VatRateValue).HasColumnName("wartstvat");
            Property(c => c.Income).HasColumnName("zyskdod");
            Property(c => c.CountInPackage).HasColumnName("iloscjedn");
            Property(c => c.DepartmentId).HasColumnName("magazyn");
            Property(c => c.PriceInCurrency).HasColumnName("cenawal");
            Property(c => c.AccountingPattern).HasColumnName("schemat");
            Property(c => c.UserUnitOfMessure).HasColumnName("jmwp");
            Property(c => c.UserProductQuantity).HasColumnName("iloscwp");
            Property(c => c.IsNotIssued).HasColumnName("bufor");
            Property(c => c.Adjustment).HasColumnName("kompensata");
            Property(c => c.OriginalDocumentId).HasColumnName("superkoryg");
            Property(c => c.NetValueInCurrency).HasColumnName("walNetto");
            Property(c => c.GrossValueInCurrency).HasColumnName("walBrutto");
            Property(c => c.IncomeValue).HasColumnName("wartPrzychod");
            Property(c => c.RlksQuantity).HasColumnName("iloscRLKS");
            Property(c => c.Expense).HasColumnName("koszt");
            Property(c => c.ApproximatedExpense).HasColumnName("kosztAproksymowany");
        }
    }
}
