/*
 * Rows whose smallint typ column equals 202 load as PurchaseDocument, and new PurchaseDocument
 * rows are written with that value.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
	class PurchaseDocumentMap : EntityTypeConfiguration<PurchaseDocument>
	{
		public PurchaseDocumentMap()
		{
			Map(m =>
			{
				m.Requires("typ").HasValue(202).HasColumnType("smallint").IsRequired();
			});
		}
	}
}
