/*
 * Maps KsefAdditionalSetting to the KsefSettings_Additional table in schema HM, and the key and
 * every column name come from Entity Framework conventions because nothing else is configured.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    /// Mapowanie klasy KsefAdditionalSetting.
    /// </summary>
    public class KsefAdditionalSettingMap : EntityTypeConfiguration<KsefAdditionalSetting>
    {
        /// <summary>
        /// KsefAdditionalSettingMap.
        /// </summary>
        public KsefAdditionalSettingMap()
        {
            ToTable(tableName: "KsefSettings_Additional", schemaName: "HM");
        }
    }
}
