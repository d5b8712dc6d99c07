/*
 * Describes one document position in a view: its nullable id and product id, ordinal number,
 * product code and description, quantity, price and net value, units of measure and dynamic
 * fields. MayUseProduct checks a product id and returns an error message through an out string.
 */
using PrilaDex.Handel.Interfaces.DTO.Products;

namespace PrilaDex.Handel.ApplicationLayer.Interfaces
{
    public interface IDocumentPositionViewModel
    {
        int? Id { get; set; }

        int OrdinalNumber { get; set; }

        int? ProductId { get; set; }

        string ProductDescription { get; set; }

        string ProductCode { get; set; }

        decimal Quantity { get; set; }

        decimal Price { get; set; }

        decimal ValueNet { get; set; }

        IDocumentProductInfoDTO ProductInfo { get; }

        object DynamicFields { get; set; }

        System.Collections.Generic.List<string> UnitsOfMeasurement { get; }

        string UnitOfMeasurement { get; set; }

        bool MayUseProduct(int productId, out string errorMessage);
    }
}
