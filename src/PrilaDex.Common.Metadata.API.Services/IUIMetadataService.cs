using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>Adjusts the UI metadata (visibility, read-only state) of a form for its data.</summary>
    public interface IUIMetadataService
    {
        UIOperationResult GetUIMetadata(ExecuteUIOperationArgs args);
    }
}
