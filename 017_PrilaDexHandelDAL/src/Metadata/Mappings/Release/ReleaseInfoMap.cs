/*
 * Maps ReleaseInfo to table ReleaseInfo in schema HM, keyed by Id. Each listed property, covering
 * position, inventory, delivery, country and release document data, is read from a column with the
 * same name.
 */
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Release;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Metadata.Mappings.Release
{
    public class ReleaseInfoMap : EntityTypeConfiguration<ReleaseInfo>
    {
        public ReleaseInfoMap()
        {
            ToTable("ReleaseInfo", "HM");

            HasKey(c => c.Id);

            Property(c => c.PositionId);
            Property(c => c.Settled);
            Property(c => c.InventoryId);
            Property(c => c.InventoryName);
            Property(c => c.Price);
            Property(c => c.DeliveryDate);
            Property(c => c.DeliveryDocument);
            Property(c => c.DeliveryId);
            Property(c => c.Country);
            Property(c => c.CountryCode);
            Property(c => c.ReleaseDate);
            Property(c => c.ReleaseDocument);
            Property(c => c.ReleaseDocumentId);
        }
    }
}
