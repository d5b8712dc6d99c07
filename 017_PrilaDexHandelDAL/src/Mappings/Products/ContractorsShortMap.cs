/*
 * Maps ContractorsShortWithGuk to HM.ContractorsShortView, keyed by Id.
 */
using PrilaDex.Handel.Core.Interfaces.DTO.Contractors;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings.Products
{
    public class ContractorsShortMap : EntityTypeConfiguration<ContractorsShortWithGuk>
    {
        public ContractorsShortMap()
        {
            ToTable("ContractorsShortView", "HM");

            this.HasKey(t => t.Id);
            // Registry reads the RegistryId column. Without this line, Entity Framework would
            // expect a column named Registry.
            Property(c => c.Registry).HasColumnName("RegistryId");
        }
    }
}
