/*
 * Configures adding a company: the operations it allows and whether the licenced option is
 * visible.
 */
using System.Collections.Generic;

namespace PrilaDex.Administration.Interfaces
{
    public interface IAddCompanyConfiguration
    {
        HashSet<OperationType> AddCompanyAvailableOperations { get; }
        bool CompanyLicencedOptionVisible { get; set; }
    }
}
