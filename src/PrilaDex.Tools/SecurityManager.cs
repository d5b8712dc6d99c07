using Symfonia.Common.Application;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;

namespace PrilaDex.Tools
{
    public static partial class SecurityManager
    {
        /// <summary>
        /// The stored operation with the shortcut, to name a right the user lacks; null when no firm is
        /// logged in or the store does not know the shortcut.
        /// </summary>
        public static IOperation GetModuleRightOperation(string moduleRightOperationShortcut)
        {
            IOperation operation = null;
            if (FApplication.State == ApplicationState.FirmLoggedIn)
                CResult.Verify(SessionData.GetOperationByShortcut(moduleRightOperationShortcut, out operation));
            return operation;
        }
    }
}
