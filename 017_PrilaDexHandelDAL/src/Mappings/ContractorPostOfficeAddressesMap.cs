using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    /// Klasa przechowująca zachowanie modelu danych, wykorzystywana w <see cref="HandelDbContext"/>
    /// </summary>
    public class ContractorPostOfficeAddressesMap : EntityTypeConfiguration<ContractorPostOfficeAddresses>
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public ContractorPostOfficeAddressesMap()
        {
            // No key is set here, so Entity Framework uses its naming conventions to find one; a
            // renamed identifier property leaves the entity without a key.
            ToTable("ContractorPostOfficeAddresses", schemaName: "HM");
        }
    }
}
