using PrilaDex.Company.Interfaces.DTO;

namespace PrilaDex.Company.Interfaces.Services
{
    /// <summary>
    /// Whether the company data may be changed, and whether a company is valid; when not, message
    /// tells why.
    /// </summary>
    public interface ICompanyPermissionService
    {
        bool CanModifyCompanyData(out string message);

        bool IsCompanyValidated(CompanyData companyData, out string message);
    }
}
