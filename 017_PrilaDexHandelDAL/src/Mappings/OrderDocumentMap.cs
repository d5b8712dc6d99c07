/*
 * Configures how Entity Framework 6 persists OrderDocument. Rows are read from table
 * HM.OrderDocuments, while inserts, updates and deletes go through three stored procedures in the
 * HM schema instead of generated SQL. Each mapped property is bound to an explicit column name.
 * The buyer and delivery addresses are linked through foreign-key columns that have no matching
 * property on the entity, and four properties are kept out of the database entirely.
 */
namespace PrilaDex.Handel.Dal.Mappings
{
    using System.Data.Entity.ModelConfiguration;
    using PrilaDex.Handel.BusinessLayer.Entities;

    public class OrderDocumentMap : EntityTypeConfiguration<OrderDocument>
    {
        public OrderDocumentMap()
        {
            ToTable("OrderDocuments", "HM");

            // Because writes go through stored procedures, every mapped property and foreign-key
            // column below becomes a parameter of these procedures. Adding, renaming or ignoring a
            // property here therefore means changing the database procedures to match.
            MapToStoredProcedures(m =>
            {
                m.Insert(p => p.HasName("OrderDocument_Insert", "HM"));
                m.Update(p => p.HasName("OrderDocument_Update", "HM"));
                m.Delete(p => p.HasName("OrderDocument_Delete", "HM"));
            });

            HasKey(c => c.Id);

            Property(c => c.SubType).HasColumnName("SubType");
            Property(c => c.Tag).HasColumnName("Tag");
            // Property and column names differ here: KindId is stored in column Kind and CatalogId
            // in column Catalog.
            Property(c => c.KindId).HasColumnName("Kind");
            Property(c => c.CatalogId).HasColumnName("Catalog");
            Property(c => c.IsNotIssued).HasColumnName("IsNotIssued");

            Property(c => c.DocumentNumber).HasColumnName("DocumentNumber");
            Property(c => c.NumerationShortcut).HasColumnName("NumerationShortcut");
            Property(c => c.NumberInNumeration).HasColumnName("NumberInNumeration");
            
            Property(c => c.Period).HasColumnName("Period");

            Property(c => c.Name).HasColumnName("Name");
            Property(c => c.IssueDate).HasColumnName("IssueDate");
            Property(c => c.OperationDate).HasColumnName("OperationDate");
            Property(c => c.Description).HasColumnName("Description");

            Property(c => c.BuyerId).IsOptional().HasColumnName("BuyerId");

            // WithMany with no argument makes this a one-way link. Many documents can point at one
            // address, the address type gets no collection back, and the key lives only in column
            // BuyerAddress, with no property on OrderDocument.
            HasOptional(c => c.BuyerAddress)
                .WithMany()
                .Map(c => c.MapKey("BuyerAddress"));
            
            Property(c => c.RecipientId).IsOptional().HasColumnName("RecipientId");

            HasOptional(c => c.DeliveryAddress)
                .WithMany()
                .Map(c => c.MapKey("DeliveryAddress"));

            // The names cross over: PaymentType is stored in column PaymentMethod, while
            // PaymentRegistry further down is stored in column PaymentType.
            Property(c => c.PaymentType).HasColumnName("PaymentMethod");
            Property(c => c.MaturityDate).HasColumnName("MaturityDate");
            
            Property(c => c.Netto).HasColumnName("Netto");
            Property(c => c.Vat).HasColumnName("Vat");
            Property(c => c.RecipientName).HasColumnName("RecipientName");
            Property(c => c.DocumentSubtypeShortcut).HasColumnName("DocumentSubtypeShortcut");
            Property(c => c.PricesGroup).HasColumnName("PricesGroup");
            Property(c => c.DocumentAmount).HasColumnName("DocumentAmount");

            Property(c => c.DepartmentId).HasColumnName("DepartmentId");

            Property(c => c.PaymentRegistry).HasColumnName("PaymentType");
            Property(c => c.IssuerId).HasColumnName("IssuerId");

            Property(c => c.CreatedBy).HasColumnName("CreatedBy");
            Property(c => c.CreationDate).HasColumnName("CreationDate");
            Property(c => c.ModifiedBy).HasColumnName("ModifiedBy");
            Property(c => c.ModificationDate).HasColumnName("ModificationDate");


            Property(c => c.Currency).HasColumnName("Currency");
            Property(c => c.CurrencyRate).HasColumnName("CurrencyRate");
            Property(c => c.NettoInCurrency).HasColumnName("NettoInCurrency");
            Property(c => c.GrossInCurrency).HasColumnName("GrossInCurrency");
            Property(c => c.PriceKind).HasColumnName("PriceKind");

            Property(c => c.DocumentCode).HasColumnName("DocumentCode");

            Property(c => c.DocumentStatus).HasColumnName("DocumentStatus");
            Property(c => c.DocumentStatusDescription).HasColumnName("DocumentStatusDescription");

            // Ignored properties are neither read nor written, so they hold only what the code
            // sets in memory and come back at their default values when a document is loaded.
            Ignore(c => c.Note);
            Ignore(c => c.RtfNote);

            Ignore(c => c.State);
            Ignore(c => c.InventoryId);
        }
    }
}
