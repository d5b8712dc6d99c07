using System.Collections.Generic;
using System.Linq.Expressions;
using PrilaDex.Reports.Model;
using PrilaDex.Reports.Model.WorkerPermissions;

namespace PrilaDex.Reports.Services.Interfaces.User
{
    public interface IUserRepository
    {
        Model.User SelectedUser { get; set; }

        ICollection<Model.User> GetUsers();

        WorkerPermissions GetWorkerPermissions(int selectedUserId);

        /// <summary>
        /// The selector picks the permission to check; by default a dialog is shown when it is
        /// missing.
        /// </summary>
        bool IsPermitted<TValue>(Expression<System.Func<WorkerPermissions, TValue>> selector, bool showDialog = true);
    }
}
