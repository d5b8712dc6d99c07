using System;
using System.Collections.Generic;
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
    /// Tells that the permissions of the users changed: the operations whose permission changed,
    /// by the id of the user they changed for.
    /// </summary>
    public class PermissionsChangedEventArgs : EventArgs
    {
        public PermissionsChangedEventArgs(IDictionary<int, IList<OperationId>> usersChangedPermissionsDictionary)
        {
            UsersChangedPermissionsDictionary = usersChangedPermissionsDictionary;
        }

        public IDictionary<int, IList<OperationId>> UsersChangedPermissionsDictionary { get; }
    }
}
