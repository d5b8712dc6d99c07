using System.Threading.Tasks;

namespace PrilaDex.Company.Interfaces.Services
{
    /// <summary>
    /// Checks that an archive company identifier belongs to the company of the tax number.
    /// </summary>
    public interface IArchCompanyIdVerifierService
    {
        Task<bool> VerifyAsync(string nip, string archCompanyId);

        bool Verify(string nip, string archCompanyId);
    }
}
