namespace PrilaDex.Common.Metadata.API.Interfaces
{
    /// <summary>Marks a row type that grids load page by page from the server.</summary>
    public interface IServerModeRecord
    {
    }
}
