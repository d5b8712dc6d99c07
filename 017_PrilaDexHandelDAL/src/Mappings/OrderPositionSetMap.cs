/*
 * Maps OrderPositionSet as a subtype stored in HM.OrderPositions, where IsSet = 1 marks its rows,
 * and sends its inserts, updates and deletes through three stored procedures.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
	public class OrderPositionSetMap : EntityTypeConfiguration<OrderPositionSet>
	{
		public OrderPositionSetMap()
		{
			Map(m =>
			{
				m.Requires("IsSet").HasValue(1);
				m.ToTable("OrderPositions", "HM");
			});
			MapToStoredProcedures(m => m
				.Insert(p => p.HasName("OrderPositionSet_Insert", "HM"))
				.Update(p => p.HasName("OrderPositionSet_Update", "HM"))
				.Delete(p => p.HasName("OrderPositionSet_Delete", "HM")));

			HasMany(c => c.Elements)
				.WithRequired(c => c.OwnerSet);

			Property(c => c.Description)
				.HasColumnName("Description");
			Property(c => c.PositionNumber)
				.HasColumnName("PositionNumber");
			// VatRate is an optional link held in a VatRate column with no foreign key property on
			// the entity, so the column can be null.
			HasOptional(c => c.VatRate)
				.WithMany()
				.Map(c => c.MapKey("VatRate"));
		}
	}
}
