// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// The price type of a product's pricing row (HM.ProductPricingInfos, PriceType) that a purchase
    /// position reads its purchase price from (in the home currency or in a foreign one), and the
    /// standard one, 6, that 017 ProductPricingInfoRepository reads when given no type (called
    /// ProductPriceType by the profitability view, through a using alias).
    /// </summary>
    public enum ProductPricingInfoType : short
    {
        PurchasePrice = 1,
        PurchasePriceForeign = 2,
        Standard = 6
    }
}
