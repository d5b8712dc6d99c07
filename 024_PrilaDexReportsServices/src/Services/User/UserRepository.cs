/*
 * Serves user data for the reports module: it loads active production workers, answers admin and
 * department questions for the selected user, reads worker permission flags and keeps per-process
 * session locks in the database. Every public method except IsDisabled runs its body through
 * Executor.ExecuteMethod, tagged with a UserRepositoryMethod value and the call's arguments.
 * SelectedUser is the shared state: the admin, department and permission checks all read it, so it
 * should be set before they are called. Each database call opens and disposes its own
 * ProductionDbContext, so no entity tracking carries over between calls.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Reflection;
using CommunityToolkit.Mvvm.ComponentModel;
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using Symfonia.MF.Reports.Interface.IObsoleteServices;
using Symfonia.MF.Reports.Models.User;
using Symfonia.MF.Reports.Interface.IDialogBox;
using Symfonia.MF.Reports.Models.Mappers;
using Symfonia.MF.Reports.Models.Order;
using Symfonia.MF.Reports.Common.Language.MainManager;
using Symfonia.MF.Reports.Models.DialogBox;

namespace PrilaDex.Reports.Services.Services.User
{
    using User = Symfonia.MF.Reports.Models.User.User;

    /// <summary>
    /// Deriving from ObservableObject lets bound views react when SelectedUser changes.
    /// </summary>
    public class UserRepository : ObservableObject, IUserRepository
    {
        /// <summary>
        /// Wraps each method body together with its UserRepositoryMethod tag and arguments; the
        /// public methods return whatever ExecuteMethod returns.
        /// </summary>
        public MethodExecutor<UserRepositoryMethod> Executor { get; } = new MethodExecutor<UserRepositoryMethod>();
        
        private readonly IDialogService _dialogService;
        private readonly ILanguageManager _languageManager;
        
        public UserRepository(IDialogService dialogService, ILanguageManager languageManager)
        {
            _dialogService = dialogService;
            _languageManager = languageManager;
        }
        
        /// <summary>
        /// Turns a selector such as p =&gt; p.SomeFlag into the PropertyInfo it names, so
        /// IsPermitted can read that flag by reflection.
        /// </summary>
        public static class PropertyHelper<T>
        {
            public static PropertyInfo GetProperty<TValue>(Expression<Func<T, TValue>> selector)
            {
                // An Expression<Func<...>> is always a LambdaExpression, so the body is always
                // unwrapped here.
                Expression body = selector;
                if (body is LambdaExpression)
                {
                    body = ((LambdaExpression)body).Body;
                }
                switch (body.NodeType)
                {
                    // A body of any other node type, for example a conversion that wraps the
                    // member access, ends in InvalidOperationException.
                    case ExpressionType.MemberAccess:
                        return (PropertyInfo)((MemberExpression)body).Member;

                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        private User _selectedUser;
        public User SelectedUser
        {
            get => _selectedUser;
            // PropertyChanged is raised on every assignment, even when the same user is assigned
            // again.
            set
            {
                _selectedUser = value;
                OnPropertyChanged(nameof(SelectedUser));
            }
        }

        public ICollection<User> GetUsers()
        {
            return Executor.ExecuteMethod(() =>
            {
                using var dbContext = new ProductionDbContext();
                // A null ReportActive counts as false; both filters run in SQL, and ToList ends
                // the query before the in-memory ToUser mapping.
                var currentWorkers = dbContext.ProductionWorkers.Where(user => user.ReportActive ?? false).Where(user=>user.IsActive).ToList();
                var users = currentWorkers.Select(x => x.ToUser()).ToList();

                return users;
            }, UserRepositoryMethod.GetUsers);
        }
        
        public bool IsSelectedErpUserAdmin()
        {
            return Executor.ExecuteMethod(() =>
            {
                // With no user selected the query runs for ID 0.
                int selectedUser = SelectedUser?.ERPUserID ?? 0;

                using var dbContext = new ProductionDbContext();
                // SqlQuery is deferred, so Count and FirstOrDefault below each send the query;
                // both run before the context is disposed.
                var isSelectedUserAdmin = dbContext.Database.SqlQuery<int>("select IsAdmin from mf.vMFProductionUsers where Id = @userId", new System.Data.SqlClient.SqlParameter("@userId", selectedUser));

                if (isSelectedUserAdmin == null || isSelectedUserAdmin.Count() <= 0)
                    return false;

                // Only a stored value of exactly 1 counts as admin; an empty result has already
                // returned false.
                return isSelectedUserAdmin.FirstOrDefault() == 1;
            }, UserRepositoryMethod.IsSelectedErpUserAdmin);
        }

        public bool IsSelectedErpUserPermittedToOrderType(OrderType orderType)
        {
            return Executor.ExecuteMethod(() =>
            {
                // Admins, a null orderType and order types without a department all pass. For a
                // non-admin and DepartmentID 5, assigned departments [2, 5] give true and [2]
                // gives false.
                if (!IsSelectedErpUserAdmin() && (orderType?.DepartmentID.HasValue ?? false))
                {
                    if (!GetSelectedERPUserAssignedDepartments().Contains(orderType.DepartmentID.Value)) // The user is not allowed to be assigned to the specific Department
                        return false; // as an admin and the department is not assigned to this user
                }

                return true;
            }, UserRepositoryMethod.IsSelectedErpUserPermittedToOrderType, orderType);
        }

        public List<int> GetSelectedERPUserAssignedDepartments()
        {
            return Executor.ExecuteMethod(() =>
            {
                List<int> assignedDepartments = new List<int>();
                int selectedUser = SelectedUser?.ERPUserID ?? 0;

                using var dbContext = new ProductionDbContext();
                // The rows are read in the loop below while the context is still open, and copied
                // into a list that stays usable after disposal.
                var departmentIDS = dbContext.Database.SqlQuery<int>("SELECT DepartmentID from MF.ProductionUserDepartment WHERE [User] = @userId", new System.Data.SqlClient.SqlParameter("@userId", selectedUser));

                if (departmentIDS == null)
                    return assignedDepartments;

                foreach (var id in departmentIDS)
                {
                    assignedDepartments.Add(id);
                }
                return assignedDepartments;
            }, UserRepositoryMethod.GetSelectedERPUserAssignedDepartments);
        }

        public ProductionWorkerPermissions GetWorkerPermissions(int selectedUserId)
        {
            return Executor.ExecuteMethod(() =>
            {
                using var dbContext = new ProductionDbContext();
                var result = dbContext.ProductionWorkerPermissions.FirstOrDefault(c => c.WorkerId == selectedUserId);
                // A worker with no permissions row gets a new default ProductionWorkerPermissions,
                // never null.
                return result ?? new ProductionWorkerPermissions();
            }, UserRepositoryMethod.GetWorkerPermissions, selectedUserId);
        }

        public bool IsPermitted<TValue>(Expression<Func<WorkerPermissions, TValue>> selector, bool showDialog = true)
        {
            return Executor.ExecuteMethod(() =>
            {
                // Reads the selected property from SelectedUser.WorkerPermissions, so a user must
                // already be selected.
                var property = PropertyHelper<WorkerPermissions>.GetProperty(selector).GetValue(_selectedUser.WorkerPermissions);

                // A bool, or a nullable bool that has a value, matches here; a null value or any
                // other type returns false with no dialog.
                if (property is bool result)
                {
                    if (!result)
                    {
                        if (showDialog)
                        {
                            // The message is shown only when the flag is false and showDialog is
                            // true; the caller still receives false.
                            _dialogService.ShowMessage(new DialogParams
                            {
                                DialogButtons = DialogButtons.Ok,
                                FadeOptions = new FadeOptions { FadeTime = 3 },
                                Text = _languageManager.CommonManager.NoPermission + ".",
                                YesButtonText = "Ok"
                            });
                        }

                        return result;
                    }

                    return result;
                }
                return false;
            }, UserRepositoryMethod.IsPermitted, selector, showDialog);
        }

        public ProductionWorker GetProductionWorkerByCardNumber(string cardNumber)
        {
            return Executor.ExecuteMethod(() =>
            {
                using var dbContext = new ProductionDbContext();
                // Only workers who are report-active and have a report password match; with no
                // match the result is null.
                var worker = dbContext.ProductionWorkers.FirstOrDefault(x => x.CardNumber == cardNumber && x.ReportActive == true && x.ReportPassword != null);
                return worker;
            }, UserRepositoryMethod.GetProductionWorkerByCardNumber, cardNumber);
        }

        public bool IsLocked(int workerId)
        {
            return Executor.ExecuteMethod(() =>
            {
                using var dbContext = new ProductionDbContext();
                // Locks held by this process are ignored, so the method is true only when another
                // process holds a "PMF" lock for the worker.
                int currentProcessId = Process.GetCurrentProcess().Id;
                return dbContext.ProductionSysUserLocks.Any(x => x.WorkerID == workerId && x.ModuleCode == "PMF" && x.ProcessID != currentProcessId);
            }, UserRepositoryMethod.IsLocked, workerId);
        }

        public void AddLock(int workerId)
        {
            Executor.ExecuteMethod(() =>
            {
                using var dbContext = new ProductionDbContext();
                // The row stores the host and the current process ID, which is how DeleteLock and
                // ClearLock later find the locks of this process.
                ProductionSysUserLock productionSysUserLock = new ProductionSysUserLock()
                {
                    WorkerID = workerId,
                    UserID = 0,
                    HostID = Dns.GetHostName(),
                    ProcessID = Process.GetCurrentProcess().Id,
                    DateCreated = DateTime.Now,
                    LastResponding = DateTime.Now,
                    ModuleCode = "PMF"
                };

                dbContext.ProductionSysUserLocks.Add(productionSysUserLock);
                dbContext.SaveChanges();
            }, UserRepositoryMethod.AddLock, workerId);
        }

        public void DeleteLock(int workerId)
        {
            Executor.ExecuteMethod(() =>
            {
                int currentProcessId = Process.GetCurrentProcess().Id;
                using var dbContext = new ProductionDbContext();
                // Only this process's "PMF" locks for the given worker are removed; locks of other
                // processes stay.
                var records = dbContext.ProductionSysUserLocks.Where(x => x.WorkerID == workerId && x.ModuleCode == "PMF" && x.ProcessID == currentProcessId);

                dbContext.ProductionSysUserLocks.RemoveRange(records);
                dbContext.SaveChanges();
            }, UserRepositoryMethod.DeleteLock, workerId);
        }

        public void ClearLock()
        {
            Executor.ExecuteMethod(() =>
            {
                int currentProcessId = Process.GetCurrentProcess().Id;
                using var dbContext = new ProductionDbContext();
                // Removes every lock row of this process, whatever its worker or module code.
                var records = dbContext.ProductionSysUserLocks.Where(x => x.ProcessID == currentProcessId);

                dbContext.ProductionSysUserLocks.RemoveRange(records);
                dbContext.SaveChanges();
            }, UserRepositoryMethod.ClearLock);
        }

        /// <summary>
        /// Unlike the other methods, this one is not wrapped by Executor, so exceptions reach the
        /// caller directly.
        /// </summary>
        public bool IsDisabled(int workerId)
        {
            bool isDisabled = false;
            using var dbContext = new ProductionDbContext();
            string query = @"SELECT Disabled FROM [SSCommon].STUsers WHERE Id = @workerId";
            var result = dbContext.Database.SqlQuery<bool>(query, new System.Data.SqlClient.SqlParameter("@workerId", workerId));
            // With no matching user row, FirstOrDefault gives false, so an unknown ID reads as not
            // disabled.
            isDisabled = result.FirstOrDefault();
            return isDisabled;
        }
    }
}
