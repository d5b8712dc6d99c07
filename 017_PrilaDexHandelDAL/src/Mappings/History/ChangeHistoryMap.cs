/*
 * Maps ChangeHistory to HM.ChangeHistory keyed by Id.
 */
using PrilaDex.Handel.BusinessLayer.Entities.History;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.History
{
    public class ChangeHistoryMap : EntityTypeConfiguration<ChangeHistory>
    {
        public ChangeHistoryMap()
        {
            ToTable("ChangeHistory", "HM");
            HasKey(ch => ch.Id);

            // Entity Framework validation rejects a null DataName or one longer than 32 characters
            // before it saves; the later length limits work the same way.
            Property(ch => ch.DataName).IsRequired().HasMaxLength(32);
            Property(ch => ch.ModificationType).IsRequired();
            Property(ch => ch.ModificationSource).IsOptional();
            Property(ch => ch.EntityId).IsRequired();
            Property(ch => ch.EntityName).IsRequired().HasMaxLength(255);
            Property(ch => ch.CreatedByUser).IsOptional().HasMaxLength(128);
            Property(ch => ch.CreatedDateTime).IsRequired();

            // Each detail must have a parent through ChangeHistoryId, and deleting a ChangeHistory
            // deletes its details through the cascading foreign key.
            HasMany(ch => ch.Details).WithRequired(d => d.ChangeHistory).HasForeignKey(d => d.ChangeHistoryId).WillCascadeOnDelete();
        }
    }
}
