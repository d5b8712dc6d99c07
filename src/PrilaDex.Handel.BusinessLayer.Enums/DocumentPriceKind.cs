// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>A trade document's price kind (PriceKind) as the document services compare it: 0 net, 1 gross.</summary>
    public enum DocumentPriceKind
    {
        Net = 0,
        Gross = 1
    }
}
