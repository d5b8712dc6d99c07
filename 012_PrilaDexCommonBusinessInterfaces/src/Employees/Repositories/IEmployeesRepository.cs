/*
 * Reads short employee DTOs, either as an IQueryable for a working context that callers can
 * compose further, or as a list matched by bank account number.
 */
using System.Collections.Generic;
using System.Linq;

using PrilaDex.Common.Application;
using PrilaDex.Common.Business.Interfaces.Employees.DTO;

namespace PrilaDex.Common.Business.Interfaces.Employees.Repositories
{
    public interface IEmployeesRepository
    {
        IQueryable<EmployeeShortDTO> GetEmployeeShortDTOs(WorkingContext workingContext);

        List<EmployeeShortDTO> GetEmployeeShortDTOsByBankAccount(string accountNumber);
    }
}
