/*
 * Configures Entity Framework to store AdditionalUoM as a complex type, leaving its Name property
 * unmapped.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Products;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class AdditionalUoMMap : ComplexTypeConfiguration<AdditionalUoM>
    {
        public AdditionalUoMMap()
        {
            Ignore(a => a.Name);
        }
    }
}
