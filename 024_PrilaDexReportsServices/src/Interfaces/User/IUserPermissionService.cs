/*
 * Declares checks and grants of a user's rights to inventories, departments and default contexts,
 * keyed by user id. It also reads the PMF user id and applies permissions for it.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace PrilaDex.Reports.Services.Interfaces.User
{
    public interface IUserPermissionService
    {
        /// <summary>
        /// Nullable, so there may be no PMF user id to return.
        /// </summary>
        int? GetPmfUserId();

        bool HasUserDefaultContextInventory(int userId);

        void AddUserPermissionToInventory(int userId, int inventoryId);

        bool HasUserPermissionToInventory(int userId, int inventoryId);

        void SetUserDefaultContextInventory(int userId, int inventoryId);

        List<int> GetDepartments();

        bool HasUserDefaultContextDepartment(int userId);

        void SetUserDefaultContextDepartment(int userId, int departmentId);

        bool HasUserPermissionToDepartment(int userId, int departmentId);

        void AddUserPermissionToDepartment(int userId, int departmentId);

        /// <summary>
        /// Unlike the other members, this one takes a SqlConnection supplied by the caller.
        /// </summary>
        void AddUserPermissionToGUK(int userId,SqlConnection sqlConnection);

        void SetUserPermissions(int? pmfUserId);
    }
}
