/*
 * Maps ForeignOrderCatalog onto HM.ForeignOrderCatalogs for reads, while inserts, updates and
 * deletes go through stored procedures in the HM schema.
 */
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
	public class ForeignOrderCatalogMap : EntityTypeConfiguration<ForeignOrderCatalog>
	{
		public ForeignOrderCatalogMap()
		{
			// Table & Column Mappings
			ToTable("ForeignOrderCatalogs", schemaName: "HM");
			// Primary Key
			this.HasKey(c => c.Id);


			// SaveChanges calls these named procedures instead of generating INSERT, UPDATE or
			// DELETE statements against the table.
			MapToStoredProcedures(m =>
			{
				m.Insert(p => p.HasName("ForeignOrderCatalog_Insert", schemaName: "HM"));
				m.Update(p => p.HasName("ForeignOrderCatalog_Update", schemaName: "HM"));
				m.Delete(p => p.HasName("ForeignOrderCatalog_Delete", schemaName: "HM"));
			});
		}
	}
}
