/*
 * Maps SodCloudEvent rows to HM.SodCloudEvents, keyed by Id. Each row stores the document GUID,
 * the event's JSON text and its time stamp.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class SodCloudEventMap : EntityTypeConfiguration<SodCloudEvent>
    {
        public SodCloudEventMap()
        {
            ToTable("SodCloudEvents", "HM");
            HasKey(c => c.Id);
            Property(c => c.DocumentGuid)
                .HasColumnName("DocumentGuid");
            Property(c => c.JsonEvent)
                .HasColumnName("JsonEvent");
            // The lower-case timeStamp property maps to the TimeStamp column.
            Property(c => c.timeStamp)
                .HasColumnName("TimeStamp");

        }
    }
}
