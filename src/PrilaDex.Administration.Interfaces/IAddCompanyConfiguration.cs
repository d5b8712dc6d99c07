using System.Collections.Generic;

namespace PrilaDex.Administration.Interfaces
{
    public interface IAddCompanyConfiguration
    {
        HashSet<OperationType> AddCompanyAvailableOperations { get; set; }
        bool CompanyLicencedOptionVisible { get; set; }
    }
}
