// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds: the reservation detail form of a sale line.
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>Details (reservations, deliveries, releases) of one line of a sale document.</summary>
    public class SalePositionDetail : BasePositionDetail
    {
    }
}
