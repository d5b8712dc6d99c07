// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds: the plain-row form of OfferPosition.
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>Offer line as a plain row; it has the fields of a sale line.</summary>
    public class OfferPositionLight : SaleBasePositionLight
    {
    }
}
