namespace Symfonia.PL.Common.eArchive.DTO
{
    /// <summary>An invoice of one KSeF structure version (FA(1), FA(2), FA(3)), created and filled by that version's invoice service.</summary>
    public interface IFakturaDTO
    {
    }
}
