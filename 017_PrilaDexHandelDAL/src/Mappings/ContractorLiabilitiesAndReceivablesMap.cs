/*
 * Maps ContractorLiabilitiesAndReceivables to its HM table keyed on ContractorId. Unlike the
 * discounts map, this int key keeps its conventional identity generation.
 */
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class ContractorLiabilitiesAndReceivablesMap : EntityTypeConfiguration<ContractorLiabilitiesAndReceivables>
    {
        public ContractorLiabilitiesAndReceivablesMap()
        {
            ToTable("ContractorLiabilitiesAndReceivables", "HM");
            HasKey<int>(c => c.ContractorId);

        }
    }
}
