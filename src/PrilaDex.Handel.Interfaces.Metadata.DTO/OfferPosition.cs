// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds: the line of an offer document (OfferDocument).
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>Offer line in its metadata (wrapper) form; OfferPositionLight is its plain-row form.</summary>
    public class OfferPosition : SaleBasePosition
    {
    }
}
