using Symfonia.Common.Defs;
using Symfonia.Common.Users;

namespace PrilaDex.Manufacturing.Common.Services.Permissions
{
    /// <summary>
    /// Whether a user may run an operation of the module (ModuleCode + "API_WindowControls" ...),
    /// checked as SystemService.GetRight checks a right: the operation is looked up by its shortcut and
    /// the user's access to it verified. An operation that is not defined, or a failed check, refuses.
    /// </summary>
    public static class VeryfyPermissions
    {
        public static bool CheckPermissions(IIdentifier userId, string operationShortcut)
        {
            if (userId == null || string.IsNullOrEmpty(operationShortcut))
                return false;
            FEKOperations.GetOperation(operationShortcut, out IOperation operation);
            if (operation == null)
                return false;
            return FOPermissions.VerifyAccess(userId, out bool granted, operation.Id).Success && granted;
        }
    }
}
