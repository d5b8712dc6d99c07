using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Models.Order;
using Symfonia.MF.Reports.Models.User;

namespace Symfonia.MF.Reports.Interface.IObsoleteRepository
{
    /// <summary>The terminal's workers, the one logged on, his rights and his session locks.</summary>
    public interface IUserRepository
    {
        User SelectedUser { get; set; }

        ICollection<User> GetUsers();

        bool IsSelectedErpUserAdmin();

        bool IsSelectedErpUserPermittedToOrderType(OrderType orderType);

        List<int> GetSelectedERPUserAssignedDepartments();

        ProductionWorkerPermissions GetWorkerPermissions(int selectedUserId);

        /// <summary>Whether the logged worker has the right the selector picks; a refusal is shown unless <paramref name="showDialog"/> is false.</summary>
        bool IsPermitted<TValue>(Expression<Func<WorkerPermissions, TValue>> selector, bool showDialog = true);

        ProductionWorker GetProductionWorkerByCardNumber(string cardNumber);

        /// <summary>Whether the worker works in another session of the terminal.</summary>
        bool IsLocked(int workerId);

        void AddLock(int workerId);

        void DeleteLock(int workerId);

        /// <summary>Ends every session lock of this process.</summary>
        void ClearLock();

        bool IsDisabled(int workerId);
    }
}
