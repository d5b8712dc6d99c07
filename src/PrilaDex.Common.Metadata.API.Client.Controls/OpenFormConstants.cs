namespace PrilaDex.Common.Metadata.API.Client.Controls
{
    /// <summary>Names of the arguments that open a metadata form.</summary>
    public static class OpenFormConstants
    {
        public const string DATA_NAME_PARAM = "DataName";
        public const string TABLE_NAME_PARAM = "TableName";
    }
}
