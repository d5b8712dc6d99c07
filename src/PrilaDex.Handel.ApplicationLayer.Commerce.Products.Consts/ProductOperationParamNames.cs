// Part of the trade application layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its caller (001 ProductPackagesEventsDataOperationsService).
namespace PrilaDex.Handel.ApplicationLayer.Commerce.Products.Consts
{
    /// <summary>Keys of the operation parameters that the product card's services read.</summary>
    public static class ProductOperationParamNames
    {
        /// <summary>The ExecuteEventOperationParams of a ValueChanged operation.</summary>
        public const string EventParams = nameof(EventParams);
    }
}
