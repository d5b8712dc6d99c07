namespace PrilaDex.Handel.Interfaces.Services
{
    /// <summary>
    /// Licence limit check for products.
    /// </summary>
    public interface ILicenceFunctionalitiesHelper
    {
        (bool exceedsLimit, int currentLimit) ProductsLimit();
    }
}
