/*
 * Maps HmfSetting to table HM.ProgramConfigurations keyed by Id; its other properties use
 * same-named columns by EF convention.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class HmfSettingMap : EntityTypeConfiguration<HmfSetting>
    {
        public HmfSettingMap()
        {
            ToTable("ProgramConfigurations", "HM");
            HasKey(sp => sp.Id);
        }
    }
}
