/*
 * Declares the licensed product limit as a flag plus a count.
 */
namespace PrilaDex.Handel.Interfaces.Services
{
    public interface ILicenceFunctionalitiesHelper
    {
        (bool hasLimit, int limit) ProductsLimit();
    }
}
