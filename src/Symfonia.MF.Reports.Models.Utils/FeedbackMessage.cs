namespace Symfonia.MF.Reports.Models.Utils
{
    /// <summary>
    /// The outcome of a terminal operation: whether it succeeded, the text shown to the worker and the
    /// details kept for the log.
    /// </summary>
    public class FeedbackMessage
    {
        public FeedbackMessage()
        {
        }

        public FeedbackMessage(bool isSuccess, string messageToUser = "", string messageToLog = "", bool showMessage = true)
        {
            IsSuccess = isSuccess;
            MessageToUser = messageToUser;
            MessageToLog = messageToLog;
            ShowMessage = showMessage;
        }

        public bool IsSuccess { get; set; }

        public string MessageToUser { get; set; }

        public string MessageToLog { get; set; }

        public bool ShowMessage { get; set; }
    }
}
