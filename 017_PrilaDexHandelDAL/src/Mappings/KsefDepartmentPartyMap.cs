/*
 * Maps KsefDepartmentParty entities onto the HM.KSeFDepartmentsPartyView view, and with no key set
 * here, Entity Framework must find one by convention.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
	internal class KsefDepartmentPartyMap : EntityTypeConfiguration<KsefDepartmentParty>
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		public KsefDepartmentPartyMap()
		{
			// Table & Column Mappings
			ToTable("KSeFDepartmentsPartyView", schemaName: "HM");
		}
	}
}
