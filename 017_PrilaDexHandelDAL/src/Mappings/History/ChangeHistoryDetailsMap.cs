/*
 * Maps ChangeHistoryDetail to HM.ChangeHistoryDetails keyed by Id; the link to its parent is
 * configured in ChangeHistoryMap.
 */
using PrilaDex.Handel.BusinessLayer.Entities.History;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.History
{
    public class ChangeHistoryDetailsMap : EntityTypeConfiguration<ChangeHistoryDetail>
    {
        public ChangeHistoryDetailsMap()
        {
            ToTable("ChangeHistoryDetails", "HM");
            HasKey(d => d.Id);

            Property(d => d.DetailType).IsRequired();
            Property(d => d.DetailData).IsRequired();
        }
    }
}
