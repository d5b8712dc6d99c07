/*
 * Exposes the selected user, the user list, and permission checks against a worker's permission
 * record.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.User;

namespace PrilaDex.Reports.Services.Interfaces.User
{
    public interface IUserRepository
    {
        Symfonia.MF.Reports.Models.User.User SelectedUser { get; set; }

        ICollection<Symfonia.MF.Reports.Models.User.User> GetUsers();

        WorkerPermissions GetWorkerPermissions(int selectedUserId);

        /// <summary>
        /// The selector is an expression tree over WorkerPermissions, and showDialog defaults to
        /// true when omitted.
        /// </summary>
        bool IsPermitted<TValue>(Expression<System.Func<WorkerPermissions, TValue>> selector, bool showDialog = true);
    }
}
