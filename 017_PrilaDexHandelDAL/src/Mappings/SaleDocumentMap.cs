/*
 * Marks SaleDocument rows by typ = 0 in a required smallint column, which EF writes on insert and
 * filters on when querying.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
	public class SaleDocumentMap : EntityTypeConfiguration<SaleDocument>
	{
		public SaleDocumentMap()
		{
			Map(m =>
			{
				m.Requires("typ").HasValue(0).HasColumnType("smallint").IsRequired();
			});
		}
	}
}
