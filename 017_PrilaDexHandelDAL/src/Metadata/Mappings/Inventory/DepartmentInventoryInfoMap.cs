/*
 * Configures how Entity Framework maps DepartmentInventoryInfo onto table DepartmentInventoryInfo
 * in schema HM, keyed by Id.
 */
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Inventory;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Metadata.Mappings.Inventory
{
    public class DepartmentInventoryInfoMap : EntityTypeConfiguration<DepartmentInventoryInfo>
    {
        public DepartmentInventoryInfoMap()
        {
            ToTable("DepartmentInventoryInfo", "HM");

            HasKey(c => c.Id);

            // Each property is listed with no further settings, so its column name and type follow
            // EF conventions; renaming a property without adding HasColumnName changes the column
            // EF expects.
            Property(c => c.DepartmentId);
            Property(c => c.Shortcut);
            Property(c => c.Name);
            Property(c => c.Flag);
            Property(c => c.InventoryCode);
            Property(c => c.InventoryName);
            Property(c => c.InventoryCity);
            Property(c => c.InventoryStreet);
            Property(c => c.InventoryHouseNumber);
            Property(c => c.InventoryApartmentNumber);
            Property(c => c.InventoryPostalCode);
            Property(c => c.InventoryNip);
        }
    }
}
