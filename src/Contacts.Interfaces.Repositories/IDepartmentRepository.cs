namespace Contacts.Interfaces.Repositories
{
    /// <summary>
    /// Departments of the users.
    /// </summary>
    public interface IDepartmentRepository
    {
    }
}
