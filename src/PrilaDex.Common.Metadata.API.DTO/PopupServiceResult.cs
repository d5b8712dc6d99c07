using PrilaDex.Common.Interfaces;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>What a metadata popup window gives back: the button that closed it and the data it ended with (the form's XML).</summary>
    public class PopupServiceResult
    {
        public MessageResult OperationResult { get; set; }

        public string ResultData { get; set; }
    }
}
