// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>Product lines compared by number with IProductLineInfo.ProductLine (after ProductLineType's
    /// Unknown, FKF, FKPRO).</summary>
    public enum Releases
    {
        H50 = 3
    }
}
