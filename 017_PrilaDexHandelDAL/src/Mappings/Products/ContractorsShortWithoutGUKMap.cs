/*
 * Follows the same shape as ContractorsShortMap, but for ContractorsShortWithoutGUK and
 * HM.ContractorsShortViewWithoutGUK.
 */
using PrilaDex.Handel.Core.Interfaces.DTO.Contractors;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Products
{
    public class ContractorsShortWithoutGUKMap : EntityTypeConfiguration<ContractorsShortWithoutGUK>
    {
        public ContractorsShortWithoutGUKMap()
        {
            ToTable("ContractorsShortViewWithoutGUK", "HM");

            this.HasKey(t => t.Id);
            // Here too, Registry is bound to the RegistryId column.
            Property(c => c.Registry).HasColumnName("RegistryId");
        }
    }
}
