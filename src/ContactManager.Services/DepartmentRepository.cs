using Contacts.Interfaces.Repositories;

namespace ContactManager.Services
{
    /// <summary>
    /// Departments of the users.
    /// </summary>
    public class DepartmentRepository : IDepartmentRepository
    {
    }
}
