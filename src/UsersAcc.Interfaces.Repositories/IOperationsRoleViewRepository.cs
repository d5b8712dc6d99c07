using System.Collections.Generic;
using Accountancies.BusinessServices.Enums;

namespace UsersAcc.Interfaces.Repositories
{
    /// <summary>The operations each role grants in a product line (the operations-roles view).</summary>
    public interface IOperationsRoleViewRepository
    {
        IEnumerable<OperationRoleView> GetAllOperationsAccPerRole(int roleId, ModuleProductLineEnum productLine);
    }

    /// <summary>An operation of a role: the operation and whether the role grants it.</summary>
    public class OperationRoleView
    {
        public int RoleId { get; set; }

        public int OperationId { get; set; }

        public bool Access { get; set; }
    }
}
