/*
 * Each event is paired with a Fire method that raises it. Some handler delegates return a value,
 * so the host can answer a request: whether a log-on or licence registration succeeded, a log-on
 * outcome, a permission check, or a string.
 */
using System;
using System.Threading;

namespace PrilaDex.Administration.Interfaces
{
    /// <summary>
    /// Relays the requests of the administration layer (log on, open, show or close the main frame,
    /// register a licence) to the host (implemented by AdministrationStateManager).
    /// </summary>
    public interface IAdministrationStateManager
    {
        event LoginRequiredEventHandler LoginToApplicationRequested;

        event LoginToCmnRequiredEventHandler LoginToCmnRequested;

        event EventHandler ShowMainFrame;

        event EventHandler HideMainFrame;

        event EventHandler LogOffFromCmnRequested;

        event EventHandler AfterLogOffFromCmnRequested;

        event EventHandler CloseMainFrame;

        event RegisterLicenseEventHandler RegisterLicenseRequested;

        event GetDemoLicenseHandler GetDemoLicenseRequested;

        event CheckPermissionsToDropDBHandler CheckPermissionsToDropDBRequested;

        event GetModuleWithPermissionCodeHandler GetModuleWithPermissionCodeRequest;

        /// <summary>
        /// A SynchronizationContext can post work to the thread that owns it, such as the UI
        /// thread.
        /// </summary>
        SynchronizationContext SyncContext { get; set; }

        /// <summary>
        /// Returns the host's answer from LoginRequiredEventHandler: true when the company was
        /// opened and the user logged on.
        /// </summary>
        bool FireLoginToApplicationRequested(object sender, LoginRequiredEventArgs args);

        void FireShowMainFrame(object sender, EventArgs args);

        void FireHideMainFrame(object sender, EventArgs args);

        /// <summary>
        /// The returned ILoginToCmnResult carries Result, the user name and whether integrated
        /// login was used.
        /// </summary>
        ILoginToCmnResult FireLoginToCmnRequested(object sender, LoginToCmnRequiredEventArgs args);

        /// <summary>
        /// Separate events are raised for the log-off request and for the point after it.
        /// </summary>
        void FireLogOffFromCmnRequested(object sender, EventArgs args);

        void FireAfterLogOffFromCmnRequested(object sender, EventArgs args);

        void FireCloseMainFrame(object sender, EventArgs args);

        /// <summary>
        /// Returns the answer of RegisterLicenseEventHandler: false when no licence was registered.
        /// </summary>
        bool FireRegisterLicenseRequest(object sender, EventArgs args);

        string FireGetDemoLicenseRequest(object sender, EventArgs args);

        bool FireCheckPermissionsToDropDB(object sender, EventArgs args);

        string FireGetModuleWithPermissionCode(object sender, EventArgs args);
    }
}
