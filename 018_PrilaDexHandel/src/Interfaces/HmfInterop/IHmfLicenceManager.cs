/*
 * Licence query that returns a bool for the dimensioning functionality.
 */
namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    public interface IHmfLicenceManager
    {
        bool FunctionalityDimensioning();
    }
}
