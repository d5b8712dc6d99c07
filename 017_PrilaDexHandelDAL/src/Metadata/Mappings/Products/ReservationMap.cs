/*
 * Maps reservations to the Reservation table in schema HM with Id as the key.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Reservations;

namespace PrilaDex.Handel.Dal.Metadata.Mappings.Products
{
    public class ReservationMap : EntityTypeConfiguration<Reservation>
    {
        public ReservationMap()
        {
            ToTable("Reservation", "HM");
            HasKey(c => c.Id);

            // These Property calls set nothing, so each column keeps its property name; only Type
            // is renamed, to the lower-case column type.
            Property(c => c.IsAmmount);
            Property(c => c.IsManual);
            Property(c => c.IsLifo);
            Property(c => c.Type).HasColumnName("type");
            Property(c => c.ProductId);
            Property(c => c.ContractorId);
            Property(c => c.InventoryId);

            // The date, amount and document-link properties below likewise map to columns of the
            // same name.
            Property(c => c.ReservationDate);
            Property(c => c.ExpirationDate);
            Property(c => c.Amount);
            Property(c => c.RepossessedAmount);
            Property(c => c.Value);
            Property(c => c.DocumentId);
            Property(c => c.DocumentBaseId);
            Property(c => c.PositionId);
            Property(c => c.PositionBaseId);
        }
    }
}
