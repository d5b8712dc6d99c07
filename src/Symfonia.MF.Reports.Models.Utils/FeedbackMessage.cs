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

        /// <param name="logTitle">The details kept for the log.</param>
        /// <param name="isVisibleInLog">Whether the message goes to the log.</param>
        public FeedbackMessage(bool isSuccess, string messageToUser = "", string logTitle = "", bool isVisibleInLog = true)
        {
            IsSuccess = isSuccess;
            MessageToUser = messageToUser;
            MessageToLog = logTitle;
            ShowMessage = isVisibleInLog;
        }

        public bool IsSuccess { get; set; }

        public string MessageToUser { get; set; }

        public string MessageToLog { get; set; }

        public bool ShowMessage { get; set; }

        /// <summary>The text shown to the worker (<see cref="MessageToUser"/>), as the older callers set it.</summary>
        public string message { get => MessageToUser; set => MessageToUser = value; }

        /// <summary>Whether the message goes to the error log (<see cref="ShowMessage"/>).</summary>
        public bool addToErrorLog { get => ShowMessage; set => ShowMessage = value; }

        /// <summary>Whether the operation succeeded (<see cref="IsSuccess"/>).</summary>
        public bool result { get => IsSuccess; set => IsSuccess = value; }
    }
}
