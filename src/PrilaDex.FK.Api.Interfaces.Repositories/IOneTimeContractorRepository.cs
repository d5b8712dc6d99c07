/*
 * Reads a one-time contractor by NIP and year, or checks whether one exists.
 */
using PrilaDex.FK.Api.BusinessLayer.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IOneTimeContractorRepository
    {
        OneTimeContractorDTO ReadOneTimeContractor(string nip, short yearId);
        bool OneTimeContractorForPeriodExists(string nip, short yearId);
    }
}
