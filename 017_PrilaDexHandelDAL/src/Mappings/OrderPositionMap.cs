/*
 * Configures how Entity Framework 6 persists OrderPosition, the rows of table HM.OrderPositions,
 * with writes routed through three HM stored procedures. A position refers to its document only
 * through the plain DocumentId column, as no relationship is configured for it. Product and VAT
 * rate are one-way links held in foreign-key columns that have no property on the entity.
 */
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    using System.Data.Entity.ModelConfiguration;

    public class OrderPositionMap : EntityTypeConfiguration<OrderPosition>
    {
        public OrderPositionMap()
        {
            ToTable("OrderPositions", "HM");

            // Each mapped property becomes a parameter of these procedures, so any mapping change
            // must be matched in the database procedures.
            MapToStoredProcedures(m =>
            {
                m.Insert(p => p.HasName("OrderPosition_Insert", "HM"));
                m.Update(p => p.HasName("OrderPosition_Update", "HM"));
                m.Delete(p => p.HasName("OrderPosition_Delete", "HM"));
            });

            HasKey(c => c.Id);

            Property(c => c.Flag).HasColumnName("Flag");
            Property(c => c.DocumentId).HasColumnName("DocumentId");
            Property(c => c.Ordinal).HasColumnName("Ordinal");

            Property(c => c.BuyerId).IsOptional().HasColumnName("BuyerId");
            // The product key sits in column ProductId with no matching property on OrderPosition,
            // so the product is changed by setting the Product navigation, not an id.
            HasOptional(c => c.Product)
                .WithMany()
                .Map(c => c.MapKey("ProductId"));

            Property(c => c.IssueDate).HasColumnName("IssueDate");
            Property(c => c.Quantity).HasColumnName("Quantity");
            Property(c => c.PricesGroup).HasColumnName("PricesGroup");
            Property(c => c.Price).HasColumnName("Price");
            Property(c => c.Netto).HasColumnName("Netto");
            Property(c => c.Vat).HasColumnName("Vat");
            Property(c => c.CountInPackage).HasColumnName("CountInPackage");
            Property(c => c.UserProductQuantity).HasColumnName("UserProductQuantity");

            Property(c => c.DepartmentId).HasColumnName("DepartmentId");

            Property(c => c.Currency).HasColumnName("Currency");
            Property(c => c.CurrencyPrice).HasColumnName("CurrencyPrice");
            Property(c => c.NettoInCurrency).HasColumnName("NettoInCurrency");
            Property(c => c.GrossInCurrency).HasColumnName("GrossInCurrency");

            Property(c => c.PositionNumber).HasColumnName("PositionNumber");
            Property(c => c.Description).HasColumnName("Description");

            Property(c => c.ReverseCharge).HasColumnName("ReverseCharge");
            // Property and column names differ: BasePrice is stored in PriceBase and BasePricePL
            // in PriceBasePLN.
            Property(c => c.BasePrice).HasColumnName("PriceBase");
            Property(c => c.BasePricePL).HasColumnName("PriceBasePLN");
            Property(c => c.ProductBasePrice).HasColumnName("ProductBasePrice");
            Property(c => c.UnitOfMeasurement).HasColumnName("UnitOfMeasurement");
            Property(c => c.PriceTypeId).HasColumnName("PriceTypeId");

            HasOptional(c => c.VatRate)
                .WithMany()
                .Map(c => c.MapKey("VatRate"));

            // These four properties exist only at run time and are not saved. They are left out of
            // the stored procedure parameters and take their default values when a position is
            // loaded.
            Ignore(c => c.DocumentIdentity);
            Ignore(c => c.InventoryId);
            Ignore(c => c.MakeReservation);
            Ignore(c => c.Reservation);
        }
    }
}
