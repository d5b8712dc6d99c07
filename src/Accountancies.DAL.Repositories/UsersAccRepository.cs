using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Accountancies.BusinessServices.Enums;
using UsersAcc.Interfaces.Repositories;

namespace Accountancies.DAL.Repositories
{
    /// <summary>
    /// The accountancy users' roles, the operations each role grants and the operations of the product
    /// lines, in the program's database; each call works in a context of its own.
    /// </summary>
    public class UsersAccRepository : IUserRolesViewRepository, IOperationsRoleViewRepository, IOperationAccRepository
    {
        public IEnumerable<UserRoleView> GetRolesPerUser(int userId)
        {
            using (var context = new AccountanciesDbContext())
                return context.UserRoles.AsNoTracking().Where(r => r.UserId == userId).ToList();
        }

        /// <summary>The role's rows for the operations of the product line.</summary>
        public IEnumerable<OperationRoleView> GetAllOperationsAccPerRole(int roleId, ModuleProductLineEnum productLine)
        {
            using (var context = new AccountanciesDbContext())
                return context.RoleOperations.AsNoTracking()
                    .Where(r => r.RoleId == roleId && context.Operations.Any(o => o.Id == r.OperationId && o.ProductLine == productLine))
                    .ToList();
        }

        public OperationAcc GetOperationBySymbol(string symbol, ModuleProductLineEnum productLine)
        {
            using (var context = new AccountanciesDbContext())
                return context.Operations.AsNoTracking().FirstOrDefault(o => o.Symbol == symbol && o.ProductLine == productLine);
        }
    }
}
