using System;
using System.Collections.Generic;
using System.Linq;

namespace Symfonia.Common.Defs
{
    /// <summary>A request for the right to an operation, with the operations that right stands for.</summary>
    public class PermissionRequest
    {
        public PermissionRequest(IIdentifier operationId) : this(operationId, null) { }

        public PermissionRequest(IIdentifier operationId, IEnumerable<PermissionRequest> implied)
        {
            OperationId = operationId ?? throw new ArgumentNullException(nameof(operationId));
            Implied = implied?.ToList() ?? new List<PermissionRequest>();
        }

        public IIdentifier OperationId { get; }

        /// <summary>Operations that need no check of their own once this one is granted.</summary>
        public List<PermissionRequest> Implied { get; }
    }

    public enum PermissionScopeOption
    {
        /// <summary>Every right is checked (no scope).</summary>
        None,
        /// <summary>Only the requested operations are checked; those they imply are omitted.</summary>
        CheckOnly
    }

    /// <summary>
    /// A scope (used with "using") in which the implied operations of the requests are not checked
    /// again, provided the logged user holds the requested one. Scopes nest per thread.
    /// </summary>
    public sealed class PermissionScope : IDisposable
    {
        [ThreadStatic] private static PermissionScope _current;

        private readonly PermissionScope _outer;
        private readonly PermissionRequest[] _requests;
        private bool _disposed;

        public PermissionScope() : this(PermissionScopeOption.None) { }

        public PermissionScope(PermissionRequest request) : this(PermissionScopeOption.CheckOnly, request) { }

        public PermissionScope(PermissionScopeOption option, params PermissionRequest[] requests)
        {
            Option = option;
            _requests = requests ?? new PermissionRequest[0];
            _outer = _current;
            _current = this;
        }

        public static PermissionScope Current => _current;

        public PermissionScopeOption Option { get; }

        /// <summary>Whether the operation is implied by a request of this scope (or an outer one) that the user holds.</summary>
        public bool Omits(IIdentifier operationId)
        {
            if (Option == PermissionScopeOption.CheckOnly)
                foreach (var r in _requests)
                    if (r.Implied.Any(i => i.OperationId.Equals(operationId)) && Granted(r))
                        return true;
            return _outer != null && _outer.Omits(operationId);
        }

        private static bool Granted(PermissionRequest request)
        {
            if (Users.FLoginService.GetCurrentUserIdWithoutLogon(out IIdentifier userId).Error || userId == null) return false;
            return Users.FOPermissions.VerifyAccess(userId, out bool granted, request.OperationId).Success && granted;
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            if (ReferenceEquals(_current, this)) _current = _outer;
        }
    }
}
