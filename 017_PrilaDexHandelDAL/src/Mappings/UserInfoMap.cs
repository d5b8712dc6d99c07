/*
 * Maps UserInfo onto table SSCommon.STUsers. It links each user to departments, inventories and
 * cash registries through three many-to-many relationships whose link rows come from views in
 * schema HM.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.Dal.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class UserInfoMap : EntityTypeConfiguration<UserInfo>
    {
        public UserInfoMap()
        {
            this.ToTable("STUsers", "SSCommon");
            this.HasKey(u => u.Id);

            // Property calls with no further configuration keep the conventional column names,
            // which equal the property names.
            this.Property(u => u.LoginName);
            this.Property(u => u.Disabled);
            this.Property(u => u.UserType);
            this.Property(u => u.Hidden);
            this.HasMany(u => u.Departments).WithMany().Map(c =>
            {
                // MapLeftKey names the column holding the user's key and MapRightKey the column
                // holding the related entity's key; the same pattern repeats for the other two
                // links.
                c.ToTable("UserDepartmentView", "HM").MapLeftKey("UserId").MapRightKey("DepartmentId");
            });
            this.HasMany(u => u.Inventories).WithMany().Map(c =>
            {
                c.ToTable("UserInventoryView", "HM").MapLeftKey("UserId").MapRightKey("InventoryId");
            });
            this.HasMany(u => u.CashRegistries).WithMany().Map(c =>
            {
                c.ToTable("UserRegistryView", "HM").MapLeftKey("UserId").MapRightKey("RegistryId");
            });
        }
    }
}
