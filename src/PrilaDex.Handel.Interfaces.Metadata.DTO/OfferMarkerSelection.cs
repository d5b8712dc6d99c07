namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// The marker popup of the offers' card index: the marker selection under its own metadata name
    /// (OfferMarkerSelection), so that the offers' form and dictionary are used.
    /// </summary>
    public class OfferMarkerSelection : PrilaDex.Common.Business.Interfaces.Metadata.DTO.MarkerSelection
    {
    }
}
