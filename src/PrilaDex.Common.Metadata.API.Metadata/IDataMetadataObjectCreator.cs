namespace PrilaDex.Common.Metadata.API.Metadata
{
    /// <summary>Builds the field definitions of a data name from its data metadata.</summary>
    public interface IDataMetadataObjectCreator
    {
        DataMetadata GetDataMetadata(string dataName);
    }
}
