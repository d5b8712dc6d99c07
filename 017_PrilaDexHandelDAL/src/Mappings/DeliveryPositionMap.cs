using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
	/// <summary>
	/// Klasa potrzebna do edmx (mapowania modelu)
	/// </summary>
	public class DeliveryPositionMap : EntityTypeConfiguration<DeliveryPosition>
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		public DeliveryPositionMap()
		{
			// Primary Key
			HasKey(d => d.Id);

			// Table & Column Mappings
			ToTable("DW", schemaName: "HM");
		}
	}
}
