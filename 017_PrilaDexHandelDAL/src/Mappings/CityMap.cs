/*
 * Maps City onto table HM.City, naming each column after its property; the explicit names keep the
 * columns fixed even if a property is renamed.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
	public class CityMap : EntityTypeConfiguration<City>
	{
		public CityMap()
		{
			this.ToTable("City", "HM");

			this.HasKey(c => c.Id);
			this.Property(c => c.Guid).HasColumnName("Guid");
			this.Property(c => c.Title).HasColumnName("Title");
			this.Property(c => c.IsActive).HasColumnName("IsActive");
			this.Property(c => c.Shortcut).HasColumnName("Shortcut");
			this.Property(c => c.Position).HasColumnName("Position");
		}
	}
}
