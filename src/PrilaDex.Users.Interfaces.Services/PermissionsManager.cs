using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using PrilaDex.App.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces.Entities;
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
    /// With online licensing the modules tie their operations to a functionality of their licence
    /// (IFunctionalityPermissionsProvider): such an operation is permitted only while one of its
    /// functionalities is in use (IFunctionalitiesUseManager), before the rights are read.
    /// </summary>
    public class PermissionsManager : IPermissionsManager, IPermissionsRepository, IFunctionalityPermissionsProvider, IOperationIdFromStringDecoder
    {
        private readonly ILoginService loginService;
        private readonly IApplicationInfo applicationInfo;
        private readonly IFunctionalitiesUseManager functionalitiesUseManager;
        private readonly List<FunctionalityPermission> functionalityPermissions = new List<FunctionalityPermission>();

        public PermissionsManager(ILoginService loginService, IApplicationInfo applicationInfo, IFunctionalitiesUseManager functionalitiesUseManager)
        {
            this.loginService = loginService;
            this.applicationInfo = applicationInfo;
            this.functionalitiesUseManager = functionalitiesUseManager;
        }

        public void RegisterRelation(FunctionalityPermission functionalityPermission)
        {
            lock (functionalityPermissions)
                functionalityPermissions.Add(functionalityPermission);
        }

        public OperationId Decode(string permission) => new OperationId(OperationOf(permission));

        public bool VerifyAccess(string permission) => VerifyAccess(loginService.CurrentUser, permission);

        public bool VerifyAccess(IEnumerable<string> permissions) => permissions.All(VerifyAccess);

        public bool VerifyAccess(IEnumerable<OperationId> operations) => operations.All(o => VerifyAccess(o.Id));

        public event EventHandler<PermissionsChangedEventArgs> PermissionsChanged;

        public bool IsAdmin => loginService.CurrentUser != null && IsAdminUser(loginService.CurrentUser);

        public bool VerifyAccess(User user, OperationId operationId) => VerifyAccess(user, operationId.Id);

        public bool VerifyAccess(User user, string permission)
        {
            var shortcut = OperationOf(permission);
            if (user == null || string.IsNullOrEmpty(shortcut) || !IsLicensed(shortcut))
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

        /// <summary>An operation tied to no functionality, or to one in use.</summary>
        private bool IsLicensed(string operationId)
        {
            List<FunctionalityPermission> tied;
            lock (functionalityPermissions)
                tied = functionalityPermissions.Where(p => string.Equals(p.OperationId, operationId, StringComparison.OrdinalIgnoreCase)).ToList();
            return tied.Count == 0 || tied.Any(p => functionalitiesUseManager.IsModuleFunctionalityInUse(p.ModuleCode, p.FunctionalityCode));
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
