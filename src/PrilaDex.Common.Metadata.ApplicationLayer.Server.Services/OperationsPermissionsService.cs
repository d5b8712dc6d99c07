using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Services
{
    /// <summary>
    /// Answers each permission asked for (an operation id, or a JSON map of product to operation id) with the
    /// logged-on user's right from the permissions manager, under the id as it was asked.
    /// </summary>
    public class OperationsPermissionsService : IOperationsPermissionsService
    {
        private readonly IPermissionsManager permissionsManager;

        public OperationsPermissionsService(IPermissionsManager permissionsManager)
        {
            this.permissionsManager = permissionsManager;
        }

        public List<PermissionData> GetPermissionsData(IEnumerable<string> permissionIds)
        {
            return (permissionIds ?? Enumerable.Empty<string>())
                .Select(id => new PermissionData { Id = id, Access = permissionsManager.VerifyAccess(id) })
                .ToList();
        }
    }
}
