/*
 * Maps ContractorCatalog to table HM.ContractorCatalog keyed on Id, and leaves every other column
 * to Entity Framework's naming conventions.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class ContractorCatalogMap: EntityTypeConfiguration<ContractorCatalog>
    {
        public ContractorCatalogMap() : base()
        {
            ToTable("ContractorCatalog", "HM");
            HasKey<int>(c => c.Id);
        }
    }
}
