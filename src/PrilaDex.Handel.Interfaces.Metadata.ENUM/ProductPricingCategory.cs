// Part of the trade metadata enums (PrilaDex.Handel.Interfaces.Metadata.ENUM) that no part of the first
// commit holds; written from its caller (the stock position's initial buy price).
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.Metadata.ENUM
{
    /// <summary>Pricing rows of a product (HM.ProductPricingInfos price type) that stock positions read.</summary>
    public enum ProductPricingCategory : short
    {
        /// <summary>The last purchase price in the home currency: the purchase price row.</summary>
        LastBuyPrice = ProductPricingInfoType.PurchasePrice
    }
}
