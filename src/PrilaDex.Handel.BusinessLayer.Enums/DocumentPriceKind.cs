// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>A trade document's price kind (its PriceKind field) as the document services compare it: the stored numbers of PriceKind.</summary>
    public enum DocumentPriceKind
    {
        Net = PriceKind.Net,
        Gross = PriceKind.Gross
    }
}
