/*
 * Maps DepartmentInventoryPermission to table DepartmentInventoryPermissions in schema HM, keyed
 * by Id, with DepartmentId, InventoryId and Type read from columns of the same names.
 */
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Inventory;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Metadata.Mappings.Inventory
{
    public class DepartmentInventoryPermissionMap : EntityTypeConfiguration<DepartmentInventoryPermission>
    {
        public DepartmentInventoryPermissionMap()
        {
            ToTable("DepartmentInventoryPermissions", "HM");

            HasKey(c => c.Id);

            Property(c => c.DepartmentId);
            Property(c => c.InventoryId);
            Property(c => c.Type);
        }
    }
}
