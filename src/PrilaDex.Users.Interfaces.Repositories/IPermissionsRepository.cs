using System;
using PrilaDex.Users.Interfaces.DTO;

namespace PrilaDex.Users.Interfaces.Repositories
{
    /// <summary>
    /// The permissions of the users as the data holds them.
    /// </summary>
    public interface IPermissionsRepository
    {
        /// <summary>True when the logged-on user is an administrator.</summary>
        bool IsAdmin { get; }

        bool VerifyAccess(User user, OperationId operationId);

        event EventHandler<PermissionsChangedEventArgs> PermissionsChanged;
    }

    /// <summary>
    /// Tells that the permissions of the users changed.
    /// </summary>
    public class PermissionsChangedEventArgs : EventArgs
    {
    }
}
