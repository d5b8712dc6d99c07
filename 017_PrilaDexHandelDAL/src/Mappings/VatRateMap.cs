/*
 * Maps VatRate to the HM.VatRate table and leaves the three flag properties below out of the
 * database.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class VatRateMap : EntityTypeConfiguration<VatRate>
    {
        public VatRateMap()
        {
            this.ToTable("VatRate", "HM");
            this.Ignore(c => c.IsActive);
            this.Ignore(c => c.IsRR);
            this.Ignore(c => c.IsNP);
        }
    }
}
