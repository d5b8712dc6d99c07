/*
 * Maps offer document statuses to OfferDocumentStatuses in schema HM. Each status requires one
 * OfferDocumentStatusKind via StatusKindId, and the kind keeps no collection of its statuses.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class OfferDocumentStatusMap : EntityTypeConfiguration<OfferDocumentStatus>
    {
        public OfferDocumentStatusMap()
        {
            ToTable("OfferDocumentStatuses", "HM");

            HasKey(o => o.Id);
            HasRequired<OfferDocumentStatusKind>(o => o.OfferStatusKind)
                .WithMany()
                .HasForeignKey(o => o.StatusKindId);
        }
    }
}
