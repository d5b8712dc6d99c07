/*
 * Maps the contractor-kind entries of a price list onto the HM.PriceListContractorKinds table with
 * Entity Framework code-first, keyed by Id.
 */
using PrilaDex.Handel.BusinessLayer.Entities.Pricing.PriceLists;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Pricing.PriceLists
{
	public class PriceListContractorKindInfoMap : EntityTypeConfiguration<PriceListContractorKindInfo>
	{
		public PriceListContractorKindInfoMap()
		{
			this.ToTable("PriceListContractorKinds", "HM");
			// Inserts, updates and deletes go through these HM stored procedures instead of SQL
			// that Entity Framework generates.
			this.MapToStoredProcedures(m => 
			{
				m.Insert(p => p.HasName("api_PriceListContractorKinds_Insert", "HM"));
				m.Update(p => p.HasName("api_PriceListContractorKinds_Update", "HM"));
				m.Delete(p => p.HasName("api_PriceListContractorKinds_Delete", "HM"));
			});

			this.HasKey(c => c.Id);
		}
	}
}
