/*
 * Updates a product's sale or buy exchange data after the field at the given path changes.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Products
{
    public interface IChangeExchangeService
    {
        void ChangeSaleExchange(Product product, string changedFieldPath);

        void ChangeBuyExchange(Product product, string changedFieldPath);
    }
}
