using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>Answers, for each permission id asked for, whether the current user has it.</summary>
    public interface IOperationsPermissionsService
    {
        List<PermissionData> GetPermissionsData(IEnumerable<string> permissionIds);
    }
}
