/*
 * Controls the HTML preview per data name: whether it is shown, floating window mode and its
 * bounds, zoom and dock width, and user parameters. It also drives the initialize, navigate and
 * cleanup steps of a preview controller.
 */
using System;

using PrilaDex.Common.Interfaces;


namespace PrilaDex.Common.Business.Interfaces.HtmlPreview.Services
{
    public interface IHtmlPreviewUIService
    {
        bool HasActiveDefinition(string dataName);

        bool IsPreviewDisplayed(string dataName);

        /// <summary>
        /// Takes a nullable bool, while IsPreviewDisplayed returns a plain bool.
        /// </summary>
        void SetPreviewDisplayed(string dataName, Nullable<bool> isDisplayed);

        /// <summary>
        /// Floating mode is one property without a data name, while visibility is asked per data
        /// name.
        /// </summary>
        bool IsFloatingWindowMode { get; }

        bool IsFloatingWindowVisible(string dataName);

        void SetFloatingWindowMode(IHtmlPreviewController controller, bool isFloatingWindowMode);

        /// <summary>
        /// Despite the Is prefix, this member returns nothing; it takes the data name of the
        /// closing window.
        /// </summary>
        void IsFloatingWindowClosing(string dataName);

        /// <summary>
        /// Zoom factor and dock width come back nullable, yet SetDockWidth takes a plain double.
        /// </summary>
        Nullable<double> GetZoomFactor(string dataName);

        void SetZoomFactor(string dataName, Nullable<double> zoomFactor);

        Nullable<double> GetDockWidth(string dataName);

        void SetDockWidth(string dataName, double width);

        /// <summary>
        /// Gives the window rectangle as four edges through out parameters, mirroring
        /// SetFloatingWindowRect.
        /// </summary>
        bool GetFloatingWindowRect(out int left, out int top, out int right, out int bottom);

        void SetFloatingWindowRect(int left, int top, int right, int bottom);

        bool HasUserParameters(string dataName);

        bool ShowUserParameters(IHtmlPreviewController controller);

        /// <summary>
        /// Initialize, Navigate and Cleanup each take the same controller type as
        /// ShowUserParameters and SetFloatingWindowMode.
        /// </summary>
        bool Initialize(IHtmlPreviewController controller);

        bool Navigate(IHtmlPreviewController controller);

        void Cleanup(IHtmlPreviewController controller);

        /// <summary>
        /// The secondary preview has its own controller type and only a navigate step.
        /// </summary>
        bool NavigateSecondaryPreview(ISecondaryHtmlPreviewController controller);
    }
}
