// Part of the trade application layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its caller (001 ProductPackagesEventsDataOperationsService).
namespace PrilaDex.Handel.ApplicationLayer.Commerce.Products.Consts
{
    /// <summary>Names of the data operations on a product card; each is the operation's own name.</summary>
    public static class ProductOperationNames
    {
        public const string AddItemsFromCardIndex = nameof(AddItemsFromCardIndex);
        public const string DisplayPackage = nameof(DisplayPackage);
    }
}
