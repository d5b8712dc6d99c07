namespace PrilaDex.Common.Business.Interfaces.Common
{
    /// <summary>
    /// Interfejs do wyświetlania postępu na pasku postępu w WorkMenager. Umożliwia uyawienie tekstu wyświetlanego na tym pasku.
    /// </summary>
    public interface IOperationProgressService
    {
        /// <summary>
        /// Czy okno progresu jest aktualnie wyświetlane
        /// </summary>
        bool IsOperationInProgress { set; }
        /// <summary>
        /// Setters only; values take effect once SetProgress is called.
        /// </summary>
        string Text { set; }
        double Value { set; }
        double Minimum { set; }
        /// <summary>
        /// Value should lie between Minimum and Maximum.
        /// </summary>
        double Maximum { set; }
        void SetProgress();
        /// <summary>
        /// Closes the progress display once idle, showing the given text.
        /// </summary>
        void CloseOnIdle(string txt);
    }
}
