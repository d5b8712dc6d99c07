using System.Collections.Generic;

namespace UsersAcc.Interfaces.Repositories
{
    /// <summary>The roles of the accountancy users (the users-roles view).</summary>
    public interface IUserRolesViewRepository
    {
        /// <summary>The roles given to the user, each with whether the user may use it.</summary>
        IEnumerable<UserRoleView> GetRolesPerUser(int userId);
    }

    /// <summary>A role of a user: the role and whether the user has access through it.</summary>
    public class UserRoleView
    {
        public int UserId { get; set; }

        public int RoleId { get; set; }

        public bool Access { get; set; }
    }
}
