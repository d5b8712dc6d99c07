/*
 * Configures Entity Framework's Code First mapping of OrderPositionSetElement onto the
 * OrderPositionSetElements table in the HM schema. Inserts, updates and deletes go through named
 * HM stored procedures, not generated SQL. Each element must belong to an owner set, which lists
 * it in its Elements collection. Product and VatRate are optional references whose key columns
 * have no matching entity property.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    /// Mapowanie relacyjnego modelu danych do modelu obiektowego 
    /// dla zdefiniowania pól encji OrderPositionSetElement
    /// </summary>
    public class OrderPositionSetElementMap : EntityTypeConfiguration<OrderPositionSetElement>
    {
        /// <summary>
        /// Konstruktor mapowania relacyjnego modelu danych do modelu obiektowego 
        /// dla zdefiniowania pól encji OrderPositionSetElement
        /// </summary>
        public OrderPositionSetElementMap()
        {
            //Tabela
            this.ToTable("OrderPositionSetElements", "HM");
            // Fluent calls only record configuration, and EF reads them all when it builds the
            // model. Setting up stored procedures before HasKey is therefore equivalent to the
            // reverse order.
            this.MapToStoredProcedures(m =>
            {
                m.Insert(p => p.HasName("OrderPositionSetElement_Insert", "HM"));
                m.Update(p => p.HasName("OrderPositionSetElement_Update", "HM"));
                m.Delete(p => p.HasName("OrderPositionSetElement_Delete", "HM"));
            });

            //Klucze
            this.HasKey(c => c.Id);

            this.Property(c => c.OwnerSetId).HasColumnName("OwnerSetId");
            // Required relationship: an element cannot be saved without an owner set. OwnerSetId,
            // mapped just above, serves as its foreign key by EF's navigation-name-plus-Id
            // convention.
            this.HasRequired(c => c.OwnerSet).WithMany(c => c.Elements);

            //Kolumny
            this.Property(c => c.Flag).HasColumnName("Flag");
            this.Property(c => c.DocumentId).HasColumnName("DocumentId");
            this.Property(c => c.Ordinal).HasColumnName("Ordinal");
            this.Property(c => c.BuyerId).IsOptional().HasColumnName("BuyerId");
            // Independent association: MapKey names the ProductId column for the reference, so no
            // entity property may also map to that column. A null Product stores a null key.
            this.HasOptional(c => c.Product).WithMany().Map(c => { c.MapKey("ProductId"); });

            this.Property(c => c.IssueDate).HasColumnName("IssueDate");
            this.Property(c => c.Quantity).HasColumnName("Quantity");
            this.Property(c => c.PricesGroup).HasColumnName("PricesGroup");
            this.Property(c => c.Currency).HasColumnName("Currency");
            this.Property(c => c.Price).HasColumnName("Price");
            this.Property(c => c.Netto).HasColumnName("Netto");
            this.Property(c => c.Vat).HasColumnName("Vat");
            this.Property(c => c.CountInPackage).HasColumnName("CountInPackage");
            this.Property(c => c.UserProductQuantity).HasColumnName("UserProductQuantity");
            this.Property(c => c.DepartmentId).HasColumnName("DepartmentId");

            this.Property(c => c.CurrencyPrice).HasColumnName("CurrencyPrice");
            this.Property(c => c.NettoInCurrency).HasColumnName("NettoInCurrency");
            this.Property(c => c.GrossInCurrency).HasColumnName("GrossInCurrency");
            this.Property(c => c.BasePrice).HasColumnName("BasePrice");
            this.Property(c => c.ReverseCharge).HasColumnName("ReverseCharge");
            // The VatRate column holds the key of the related VatRate entity, mapped the same way
            // as Product.
            this.HasOptional(c => c.VatRate).WithMany().Map(c => { c.MapKey("VatRate"); });
            this.Ignore(c => c.DocumentIdentity);
        }
    }
}
