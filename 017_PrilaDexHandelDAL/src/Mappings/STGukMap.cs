/*
 * Maps STGuk onto SSCommon.STGukView, with each row identified by its UserId and ContractorId
 * pair.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class STGukMap : EntityTypeConfiguration<STGuk>
    {
        public STGukMap()
        {
            ToTable("STGukView", "SSCommon");

            // In this composite key, UserId comes first and ContractorId second, and Find expects
            // key values in that order.
            HasKey(c => new {c.UserId, c.ContractorId});

            Property(c => c.UserId).HasColumnName("UserId");
            Property(c => c.ContractorId).HasColumnName("ContractorId");
        }
    }
}
