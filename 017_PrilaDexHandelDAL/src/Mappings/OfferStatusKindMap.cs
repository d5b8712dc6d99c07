/*
 * Maps OfferDocumentStatusKind, the kind each OfferDocumentStatus requires, to the OfferStatusKind
 * table in schema HM, keyed by Id.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class OfferStatusKindMap : EntityTypeConfiguration<OfferDocumentStatusKind>
    {
        public OfferStatusKindMap()
        {
            ToTable("OfferStatusKind", "HM");

            HasKey(k => k.Id).Property(k => k.Id);
        }
    }
}
