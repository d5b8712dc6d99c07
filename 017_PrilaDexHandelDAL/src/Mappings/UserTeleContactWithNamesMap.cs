/*
 * Maps the UserTeleContactWithNamesView entity onto the HM view of the same name, keyed by UserId.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
	public class UserTeleContactWithNamesMap : EntityTypeConfiguration<UserTeleContactWithNamesView>
	{
		public UserTeleContactWithNamesMap()
		{
			this.ToTable("UserTeleContactWithNamesView", "HM");
			// EF returns one instance per key, so rows in the view with the same UserId collapse
			// into one entity.
			this.HasKey(e => e.UserId);
		}
	}
}
