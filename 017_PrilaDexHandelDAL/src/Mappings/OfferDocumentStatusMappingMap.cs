/*
 * Maps OfferDocumentStatusMapping to the OfferDocumentStatusMappings table in schema HM, keyed by
 * Id, with other columns named by convention.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class OfferDocumentStatusMappingMap : EntityTypeConfiguration<OfferDocumentStatusMapping>
    {
        public OfferDocumentStatusMappingMap()
        {
            ToTable("OfferDocumentStatusMappings", "HM");
            HasKey(k => k.Id);
        }
    }

}
