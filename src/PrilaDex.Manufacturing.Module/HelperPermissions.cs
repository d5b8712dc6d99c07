using PrilaDex.Manufacturing.Common.Services.Permissions;
using Symfonia.Common.Defs;

namespace PrilaDex.Manufacturing.Module
{
    /// <summary>
    /// Whether the user may run one of the module's operations (ReceiptDelete, OrderVoid ...): the
    /// operation's shortcut is the module code followed by its name, checked as VeryfyPermissions
    /// checks it; an operation that is not defined refuses.
    /// </summary>
    public static class HelperPermissions
    {
        public static bool CheckPermission(IIdentifier userId, string operationName)
        {
            return !string.IsNullOrEmpty(operationName) && VeryfyPermissions.CheckPermissions(userId, Defs.ModuleCode + operationName);
        }
    }
}
