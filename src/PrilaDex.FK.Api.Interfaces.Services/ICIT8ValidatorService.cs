/*
 * Checks the CIT/WZ sums of a declaration and returns an int.
 */
namespace PrilaDex.FK.Api.Interfaces.Services
{
    public interface ICIT8ValidatorService
    {
        int ValidateCITWZSums(int declarationID);
    }
}
