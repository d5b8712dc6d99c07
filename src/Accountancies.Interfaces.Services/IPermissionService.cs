/*
 * Checks whether a user may perform a symbol-named operation in one product line.
 */
using Accountancies.BusinessServices.Enums;

namespace Accountancies.Interfaces.Services
{
    public interface IPermissionService
    {
        bool HasPermission(int userId, string operationSymbol, ModuleProductLineEnum productLine);
    }
}
