using System;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
	/// <summary>
	/// Maps ForeignCode entities onto the HM.UZ table and renames every non-key property to its
	/// column.
	/// </summary>
	public class ForeignCodeMap : EntityTypeConfiguration<ForeignCode>
	{
		public ForeignCodeMap()
		{
			ToTable("UZ", schemaName: "HM");
			// Primary Key
			HasKey(p => p.Id);
			// Each HasColumnName binds a property to a differently named column, so Code is read
			// from and written to kodobcy.
			Property(p => p.Code).HasColumnName("kodobcy");
			Property(p => p.ContractorId).HasColumnName("idkh");
			Property(p => p.ProductId).HasColumnName("iduz");
			Property(p => p.Type).HasColumnName("typ");
		}
	}
}
