/*
 * Maps inventory registers read from the HM.InventoryRegisterView view, keyed by Id.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Inventories;

namespace PrilaDex.Handel.Dal.Mappings
{
	public class InventoryRegisterMap : EntityTypeConfiguration<InventoryRegister>
	{
		public InventoryRegisterMap()
		{
			// Table & Column Mappings
			ToTable("InventoryRegisterView", schemaName: "HM");
			// Primary Key
			HasKey(d => d.Id);
			Property(d => d.Flag).HasColumnName("Flag");
			Property(d => d.Code).HasColumnName("Code");
			Property(d => d.Name).HasColumnName("Name");
			// IsActive is left out of the mapping, so it is neither loaded from the view nor
			// saved, and its value comes only from code.
			Ignore(d => d.IsActive);
			Property(d => d.Type).HasColumnName("Type");
		}
	}
}
