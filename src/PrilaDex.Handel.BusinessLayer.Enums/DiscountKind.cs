// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// Kind of a discount as the discount dialogs store it: 1 a percentage (capped at 100),
    /// 2 an amount (Value: the discount is taken from the value).
    /// </summary>
    public enum DiscountKind
    {
        Net = 0,
        Percent = 1,
        Percentile = Percent,
        Amount = 2,
        Value = Amount
    }
}
