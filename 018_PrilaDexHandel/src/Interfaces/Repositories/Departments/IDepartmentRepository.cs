using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Interfaces.Repositories.Departments
{
    /// <summary>
    /// Managelement of Department entities.
    /// </summary>
    public interface IDepartmentRepository
    {
        /// <summary>
        /// Gets entity by identifier.
        /// </summary>
        /// <param name="id">Entity identifier.</param>
        /// <returns>Filled entity</returns>
        Department GetById(int id);

        /// <summary>
        /// Gets all defined Departments.
        /// </summary>
        /// <returns>List of Departments</returns>
        List<Department> GetAll();

        /// <summary>
        /// Get All User departments
        /// </summary>
        /// <param name="userId">User identifier</param>
        /// <returns>List of user departments</returns>
        List<Department> GetAllUserDepartments(int userId);
    }
}
