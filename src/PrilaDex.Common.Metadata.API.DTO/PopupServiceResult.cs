namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>What a metadata popup window gives back: the data it ended with.</summary>
    public class PopupServiceResult
    {
        public object ResultData { get; set; }
    }
}
