/*
 * Maps Offer entities to the Offer table in the HM schema.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
	public class OfferMap : EntityTypeConfiguration<Offer>
	{
		public OfferMap()
		{
			ToTable("Offer", "HM");

			// DocumentIdentity gets no column, so EF never saves or loads it.
			Ignore(s => s.DocumentIdentity);
		}
	}
}
