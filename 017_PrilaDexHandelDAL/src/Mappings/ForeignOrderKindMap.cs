/*
 * Maps ForeignOrderKind onto HM.ForeignOrderKinds and routes its changes through stored
 * procedures.
 */
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
	public class ForeignOrderKindMap : EntityTypeConfiguration<ForeignOrderKind>
	{
		public ForeignOrderKindMap()
		{
			// Table & Column Mappings
			ToTable("ForeignOrderKinds", schemaName: "HM");
			// Primary Key
			this.HasKey(c => c.Id);


			// Only Delete is named here, and Insert and Update still map to procedures under
			// Entity Framework's default names.
			MapToStoredProcedures(m =>
			{	
				m.Delete(p => p.HasName("ForeignOrderKind_Delete", schemaName: "HM"));
			});
		}
	}
}
