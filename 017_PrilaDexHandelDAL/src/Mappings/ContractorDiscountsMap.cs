/*
 * Maps ContractorDiscount to table HM.ContractorDiscounts and sends inserts, updates and deletes
 * through named HM stored procedures.
 */
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class ContractorDiscountsMap:EntityTypeConfiguration<ContractorDiscount>
    {
        public ContractorDiscountsMap()
        {
            ToTable("ContractorDiscounts", "HM");
            HasKey<int>(c => c.ContractorId);
            // With database generation turned off, the caller must set ContractorId before
            // inserting, and each contractor can have at most one discount row.
            Property(c => c.ContractorId).HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.None);
            MapToStoredProcedures(
                 m =>
                     m.Insert(p => p.HasName("ContractorDiscounts_Insert", "HM"))
                         .Update(p => p.HasName("ContractorDiscounts_Update", "HM"))
                         .Delete(p => p.HasName("ContractorDiscounts_Delete", "HM")));
        }
    }
}
