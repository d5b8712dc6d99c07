using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Metadata
{
    /// <summary>Gives a form's UI metadata: the stored layout, adjusted by the UI metadata services of its data path.</summary>
    public interface IMainUIMetadataService
    {
        UIOperationResult GetUIMetadata(ExecuteUIOperationArgs args);
    }
}
