/*
 * Maps PriceListContractorInfo to HM.PriceListContractors and routes every insert, update and
 * delete through the named stored procedures instead of generated SQL.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Pricing.PriceLists;

namespace PrilaDex.Handel.Dal.Mappings.Pricing.PriceLists
{
    public class PriceListContractorInfoMap: EntityTypeConfiguration<PriceListContractorInfo>
    {
        public PriceListContractorInfoMap()
        {
            ToTable("PriceListContractors", "HM");
            // Saving changes to this entity calls these procedures, so their parameters must match
            // the entity's mapped properties.
            MapToStoredProcedures(m =>
            {
                m.Insert(p => { p.HasName("api_PriceListContractors_Insert", "HM"); });
                m.Update(p => { p.HasName("api_PriceListContractors_Update", "HM"); });
                m.Delete(p => { p.HasName("api_PriceListContractors_Delete", "HM"); });

            });
            this.HasKey(c=>c.Id);
        }
    }
}
