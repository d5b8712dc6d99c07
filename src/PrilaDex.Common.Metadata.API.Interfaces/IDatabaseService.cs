namespace PrilaDex.Common.Metadata.API.Interfaces
{
    /// <summary>The database access handed to customization scripts (provided by the host).</summary>
    public interface IDatabaseService
    {
    }
}
