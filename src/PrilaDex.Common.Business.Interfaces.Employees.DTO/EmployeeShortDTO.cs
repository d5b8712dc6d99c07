/*
 * A short employee type that declares no members or data.
 */
namespace PrilaDex.Common.Business.Interfaces.Employees.DTO
{
    public class EmployeeShortDTO
    {
    }
}
