/*
 * Decides whether a user may run an operation in a product line by walking the user's roles that
 * have access. For each such role it loads the role's granted operations for that line, resolves
 * the operation symbol to an id, and returns true at the first role that grants it; no roles, no
 * granted operations or an unknown symbol give false.
 */
using Accountancies.BusinessServices.Enums;
using Accountancies.Interfaces.Services;
using System.Linq;
using UsersAcc.Interfaces.Repositories;

namespace Accountancies.ApplicationServices.Services
{
    public class PermissionService : IPermissionService
    {
        public PermissionService(IOperationsRoleViewRepository opersRoleRepository, IUserRolesViewRepository userRolesRepository, IOperationAccRepository operationAccRepository)
        {
            this.opersRoleRepository = opersRoleRepository;
            this.userRolesRepository = userRolesRepository;
            this.operationAccRepository = operationAccRepository;
        }

        public bool HasPermission(int userId, string operationSymbol,  ModuleProductLineEnum productLine) {
            var hasPermission = false;
            var userRoles = userRolesRepository.GetRolesPerUser(userId).Where(k=>k.Access).ToList();
            foreach (var userRole in userRoles) {
                var operations = opersRoleRepository.GetAllOperationsAccPerRole(userRole.RoleId, productLine).Where(k=>k.Access).ToList();
                if (operations == null || operations.Count == 0) {
                    continue;
                }
                // An unknown symbol makes every role continue, so the method ends with false.
                var operation = operationAccRepository.GetOperationBySymbol(operationSymbol, productLine);
                if (operation == null) {
                    continue;
                }
                var oper = operations.Where(k=>k.OperationId == operation.Id).FirstOrDefault();
                if (oper == null) {
                    continue;
                }
                // operations holds only entries with Access true, so oper.Access is always true
                // here and the first match ends the loop.
                hasPermission = oper.Access;
                if (hasPermission) {
                    break;
                }
            }
            return hasPermission;
        }

        private IOperationsRoleViewRepository opersRoleRepository;
        private IUserRolesViewRepository userRolesRepository;
        private IOperationAccRepository operationAccRepository;
    }
}
