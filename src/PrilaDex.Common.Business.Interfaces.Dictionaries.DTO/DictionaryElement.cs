namespace PrilaDex.Common.Business.Interfaces.Dictionaries.DTO
{
    /// <summary>
    /// An element of a common (company) dictionary as the dictionary repository reads it; the same
    /// element the metadata dictionaries serve, so the trade dictionaries can hand it on.
    /// </summary>
    public class DictionaryElement : PrilaDex.Common.Metadata.API.DTO.DictionaryElement
    {
    }
}
