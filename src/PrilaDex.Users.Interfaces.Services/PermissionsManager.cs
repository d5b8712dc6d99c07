using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using PrilaDex.App.Interfaces;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Repositories;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;

namespace PrilaDex.Users.Interfaces.Services
{
    /// <summary>
    /// Checks the permissions of the logged-on user against the rights kept in the company database
    /// (FOPermissions: granted operations or the administrators' role). A JSON map of product to
    /// operation id is read for the running product (IApplicationInfo.ProductName); nobody logged
    /// on, or an operation the database does not define, has no permission. It serves the
    /// permissions repository too; it changes no permission, so PermissionsChanged is not raised.
    /// </summary>
    public class PermissionsManager : IPermissionsManager, IPermissionsRepository
    {
        private readonly ILoginService loginService;
        private readonly IApplicationInfo applicationInfo;

        public PermissionsManager(ILoginService loginService, IApplicationInfo applicationInfo)
        {
            this.loginService = loginService;
            this.applicationInfo = applicationInfo;
        }

        public bool VerifyAccess(string permission) => VerifyAccess(loginService.CurrentUser, permission);

        public bool VerifyAccess(IEnumerable<string> permissions) => permissions.All(VerifyAccess);

        public bool VerifyAccess(IEnumerable<OperationId> operations) => operations.All(o => VerifyAccess(o.Id));

        public event EventHandler<PermissionsChangedEventArgs> PermissionsChanged;

        public bool IsAdmin => loginService.CurrentUser != null && IsAdminUser(loginService.CurrentUser);

        public bool VerifyAccess(User user, OperationId operationId) => VerifyAccess(user, operationId.Id);

        public bool VerifyAccess(User user, string permission)
        {
            var shortcut = OperationOf(permission);
            if (user == null || string.IsNullOrEmpty(shortcut))
                return false;
            CResult.Verify(FEKOperations.GetOperation(shortcut, out IOperation operation));
            if (operation == null)
                return false;
            CResult.Verify(FOPermissions.VerifyAccess(new CIdentifier(user.Id), out bool granted, operation.Id));
            return granted;
        }

        public bool SafeVerifyAccess(string permission)
        {
            try { return VerifyAccess(permission); }
            catch { return false; }
        }

        public bool SafeVerifyAccess(IEnumerable<string> permissions)
        {
            try { return VerifyAccess(permissions); }
            catch { return false; }
        }

        public IList<OperationId> VerifyAccess2(string permission) =>
            VerifyAccess(permission) ? new List<OperationId> { new OperationId(OperationOf(permission)) } : new List<OperationId>();

        public bool IsAdminUser(User user)
        {
            CResult.Verify(FRoles.HasAdminRole(new CIdentifier(user.Id), out bool isAdmin));
            return isAdmin;
        }

        /// <summary>The operation id of the permission for the running product.</summary>
        private string OperationOf(string permission)
        {
            if (permission == null || !permission.TrimStart().StartsWith("{"))
                return permission;
            return (string)JObject.Parse(permission)[applicationInfo.ProductName ?? string.Empty];
        }
    }
}
