/*
 * Maps FileHubSetting entities to the FileHubSetting table in schema HM with Id as the key, while
 * every other column follows Entity Framework's naming conventions.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    /// FileHubSettingMap
    /// </summary>
    internal class FileHubSettingMap : EntityTypeConfiguration<FileHubSetting>
    {
        /// <summary>
        /// FileHubSettingMap
        /// </summary>
        public FileHubSettingMap()
        {
            ToTable("FileHubSetting", "HM");
            HasKey(d => d.Id);
        }
    }
}
