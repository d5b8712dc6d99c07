namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The HTML preview of the data of a view (docked or in a floating window).
    /// </summary>
    public interface IHtmlPreviewController
    {
        /// <summary>The data that the preview shows.</summary>
        string DataName { get; }

        bool IsPreviewDisplayed { get; }

        bool IsFloatingWindowMode { get; set; }

        double ZoomFactor { get; set; }

        bool HasUserParameters { get; }

        /// <summary>Lets the user set the parameters of the preview; true when confirmed.</summary>
        bool ShowUserParameters();

        /// <summary>Shows or hides the preview; stateOnly keeps the view as it is and records the state.</summary>
        void ChangeState(bool showPreview, bool stateOnly);
    }
}
