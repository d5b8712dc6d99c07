using System.Collections.Generic;
using PrilaDex.Users.Interfaces.DTO;

namespace PrilaDex.Users.Interfaces.Services
{
    /// <summary>
    /// Checks the logged-on user's permissions. A permission is given as an operation id or as a
    /// JSON map of product to operation id ("{'Symfonia':'2352','SymfoniaERP':'HMF2352'}").
    /// </summary>
    public interface IPermissionsManager
    {
        bool VerifyAccess(string permission);

        /// <summary>True when the user has all the permissions.</summary>
        bool VerifyAccess(IEnumerable<string> permissions);

        bool VerifyAccess(IEnumerable<OperationId> operations);

        bool VerifyAccess(User user, string permission);

        /// <summary>Like VerifyAccess, but false instead of an exception when the check fails.</summary>
        bool SafeVerifyAccess(string permission);

        bool SafeVerifyAccess(IEnumerable<string> permissions);

        /// <summary>The operations of the permission that the user is granted; empty when none.</summary>
        IList<OperationId> VerifyAccess2(string permission);

        bool IsAdminUser(User user);
    }
}
