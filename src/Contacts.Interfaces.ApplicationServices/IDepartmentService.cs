using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Departments a user may issue offers in.
    /// </summary>
    public interface IDepartmentService
    {
        List<Department> GetDepartments(int userId);
    }
}
