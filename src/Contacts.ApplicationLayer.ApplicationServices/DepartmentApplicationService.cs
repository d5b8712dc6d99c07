/*
 * Passes a user's id to the injected trade departments repository and returns that repository's
 * list of Department entities unchanged, with no mapping or filtering of its own.
 */
using System.Collections.Generic;
using Contacts.Interfaces.ApplicationServices;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories.Departments;

namespace Contacts.ApplicationLayer.ApplicationServices
{
    /// <summary>
    /// The departments of a user, read through the trade departments repository.
    /// </summary>
    public class DepartmentApplicationService : IDepartmentService
    {
        private readonly IDepartmentRepository departmentRepository;

        public DepartmentApplicationService(IDepartmentRepository departmentRepository)
        {
            this.departmentRepository = departmentRepository;
        }

        public List<Department> GetDepartments(int userId)
        {
            return departmentRepository.GetAllUserDepartments(userId);
        }
    }
}
