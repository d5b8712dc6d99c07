namespace PrilaDex.Reports.Services.Interfaces.LoadingOverlay
{
    /// <summary>
    /// Provides a feature to indicate that the software is currently executing a long process.
    /// </summary>
    public interface ILoadingOverlayService
    {
        /// <summary>
        /// Shows the full-screen overlay with  execution information as well as a cancel button.
        /// </summary>
        /// <param name="loadingText">Information about the currently executed operation.</param>
        /// <param name="allowUiInteractions">if set to <c>true</c> allows the user to interact with the UI.</param>
        void ShowOverlay( string loadingText, bool allowUiInteractions = false );

        /// <summary>
        /// Closes the loading overlay.
        /// </summary>
        void CloseOverlay();

        /// <summary>
        /// Executor of attributes actions.
        /// </summary>
        Symfonia.MF.Reports.Common.MethodExecutor<Symfonia.MF.Reports.Common.LoadingOverlayServiceMethod> Executor { get; }
    }
}
