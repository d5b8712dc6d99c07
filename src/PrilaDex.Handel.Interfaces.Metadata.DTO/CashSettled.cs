// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds; written from its callers.
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Values of TradeBaseDocument.CashSettled: 0 while the document is not settled in cash; any
    /// other value locks its in-register date.
    /// </summary>
    public enum CashSettled
    {
        No = 0
    }
}
