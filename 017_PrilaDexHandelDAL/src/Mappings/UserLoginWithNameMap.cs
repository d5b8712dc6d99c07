/*
 * Maps UserLoginWithName to HM.UserLoginWithNames with UserId as key, and its other properties use
 * same-named columns by convention.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class UserLoginWithNameMap : EntityTypeConfiguration<UserLoginWithName>
    {
        public UserLoginWithNameMap()
        {
            ToTable("UserLoginWithNames", "HM");
            HasKey(e => e.UserId);
        }
    }
}
