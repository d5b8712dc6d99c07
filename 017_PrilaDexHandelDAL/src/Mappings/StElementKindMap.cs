/*
 * Maps StElementKind to SSCommon.STElementKinds with explicit column names.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class StElementKindMap : EntityTypeConfiguration<StElementKind>
    {
        public StElementKindMap()
        {
            ToTable("STElementKinds", "SSCommon");
            // The key must be set explicitly because EF's key convention only recognises a
            // property named Id or StElementKindId.
            HasKey(e => e.ElementKindId);

            Property(e => e.Guid).HasColumnName("Guid");
            Property(e => e.Name).HasColumnName("Name");
            Property(e => e.Owner).HasColumnName("Owner");
            Property(e => e.Shortcut).HasColumnName("Shortcut");
        }
    }
}
