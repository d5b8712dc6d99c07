/*
 * Declares one KSeF department lookup keyed by stpostOfficeAddressesId.
 */
using PrilaDex.Handel.Interfaces.DTO.Contractors;

namespace PrilaDex.Handel.Interfaces.Repositories.Sales
{
    public interface IKSefDepartmentsRepository
    {
        KsefDepartmentDTO GetKsefDepartment(int stpostOfficeAddressesId);
    }
}
