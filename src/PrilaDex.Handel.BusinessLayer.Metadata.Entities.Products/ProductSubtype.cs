// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
namespace PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products
{
    /// <summary>
    /// Values of Product.Subtype that the callers compare with: 0 is stock goods, 1 a service, 2 a set without
    /// price (its line is replaced by element lines), 3 a set with price (added as a whole set).
    /// </summary>
    public enum ProductSubtype
    {
        Normal = 0,
        Service = 1,
        SetWithoutPrice = 2,
        Set = SetWithoutPrice,
        SetWithPrice = 3,
        Composite = SetWithPrice,
        /// <summary>
        /// A service sold without reservation (001 PositionDetailsViewerService offers it no stock reservation).
        /// The stored number is not shown by the code; 4 chosen, the one free number among the product types
        /// the product form names (1, 2, 3, 5, 6).
        /// </summary>
        NOT_RESERVED = 4
    }
}
