// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
namespace PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products
{
    /// <summary>
    /// Values of Product.Subtype that the callers compare with: 1 is a service, 2 a set without
    /// price (its line is replaced by element lines), 3 a set with price (added as a whole set).
    /// </summary>
    public enum ProductSubtype
    {
        Service = 1,
        SetWithoutPrice = 2,
        SetWithPrice = 3
    }
}
