namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories
{
    /// <summary>Gives the UI metadata (the form layout, as XML text) of a data name.</summary>
    public interface IUIMetadataRepository
    {
        string GetUIMetadata(string dataName);
    }
}
