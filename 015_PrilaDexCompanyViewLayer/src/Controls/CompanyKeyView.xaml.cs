/*
 * Hosts an authenticated web view showing the view model's online administration address and,
 * while the company ID is empty or awaiting validation, watches the system clipboard for a copied
 * company key. On load it creates the web view through a service-located factory, initializes it
 * on a shared environment and navigates it. It also subscribes to the view model's property
 * changes. On unload it disposes the web view, unsubscribes and detaches the clipboard hook.
 * Clipboard changes arrive as window messages through a hook on the host window, and text matching
 * the key pattern is written into ArchCompanyId.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using PrilaDex.App.Interfaces;
using PrilaDex.Company.ApplicationLayer.ViewModel;
using SymfoniaDesktopCloudSettingsViewModel = PrilaDex.Company.ApplicationLayer.ViewModel.LorvomexDesktopCloudSettingsViewModel;
using PrilaDex.Company.Interfaces.ViewModel;
using Symfonia.Authorization.Application.Interfaces;
using Symfonia.Authorization.Presentation.Controls;
using Symfonia.Common.Defs;

namespace PrilaDex.Company.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for CompanyKeyView.xaml
    /// </summary>
    public partial class CompanyKeyView : UserControl
    {
        /// <summary>
        /// Window message delivered to windows registered with AddClipboardFormatListener whenever
        /// the clipboard contents change.
        /// </summary>
        private const int WM_CLIPBOARDUPDATE = 0x031d;
        /// <summary>
        /// Compiled once per view instance because WndProc tests every clipboard update against it.
        /// </summary>
        private readonly Regex _companyKeyRegex = new Regex(CompanyKeyRegexPattern, RegexOptions.Compiled);
        /// <summary>
        /// Host window source the hook is added to; kept so RemoveClipboardListener can remove the
        /// same hook later.
        /// </summary>
        private HwndSource _source;
        private IntPtr _hwnd;
        /// <summary>
        /// Guards against hooking twice, since attaching is requested both on load and on each
        /// change of ArchCompanyId.
        /// </summary>
        private bool _isClipboardAttached;
        /// <summary>
        /// Two GUIDs, each optionally wrapped in braces or parentheses, separated by semicolons and
        /// followed by exactly ten digits, e.g. 8-4-4-4-12 hex;8-4-4-4-12 hex;0123456789. It is
        /// anchored at both ends, so clipboard text with surrounding whitespace or extra text is
        /// rejected.
        /// </summary>
        private const string CompanyKeyRegexPattern = @"^[{(]?[0-9A-Fa-f]{8}(-[0-9A-Fa-f]{4}){3}-[0-9A-Fa-f]{12}[)}]?;[{(]?[0-9A-Fa-f]{8}(-[0-9A-Fa-f]{4}){3}-[0-9A-Fa-f]{12}[)}]?;[0-9]{10}$";

        /// <summary>
        /// Win32 registration that makes the window receive WM_CLIPBOARDUPDATE; the returned
        /// success flag is ignored.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "AddClipboardFormatListener")]
        private static extern bool AddClipboardFormatListener(IntPtr hwnd);

        public CompanyKeyView()
        {
            this.InitializeComponent();
            this.Loaded += this.CompanyKeyView_LoadedAsync;
            this.Unloaded += this.CompanyKeyView_Unloaded;
        }

        private void CompanyKeyView_Unloaded(object sender, RoutedEventArgs e)
        {
            // The web view is created per load, so on unload it is disposed together with its
            // inner hosted window control.
            if (companyKeyWebView.Content is AuthenticatedWebView authenticatedWebView)
            {
                var webViewControl = (HwndHost)authenticatedWebView.WebViewControl;
                webViewControl?.Dispose();
                authenticatedWebView.Dispose();
            }
            if (this.DataContext is SymfoniaDesktopCloudSettingsViewModel vm)
            {
                vm.PropertyChanged -= ViewModel_PropertyChanged;
            }
            this.RemoveClipboardListener();
            // With both handlers detached, a later load of this same instance will not build a new
            // web view.
            this.Loaded -= this.CompanyKeyView_LoadedAsync;
            this.Unloaded -= this.CompanyKeyView_Unloaded;
        }

        private async void CompanyKeyView_LoadedAsync(object sender, RoutedEventArgs e)
        {
            // Create WebView with factory-managed persistent cache
            var authenticatedWebViewFactory = Symfonia.Common.Defs.FServiceLocator.GetInstance<IAuthenticatedWebViewFactory>();
            var webView = await authenticatedWebViewFactory.CreateWebViewAsync();
            var authenticatedWebViewControl = webView as AuthenticatedWebView;
            if (authenticatedWebViewControl == null)
                throw new InvalidOperationException("Factory must return AuthenticatedWebView instance");

            // The control is placed into the content host before initialization, so it is already
            // in the tree when the environment is applied.
            companyKeyWebView.Content = authenticatedWebViewControl;
            // Use shared factory-managed environment
            var coreWebView2Environment = Symfonia.Authorization.Presentation.Services.SharedWebView2EnvironmentManager.GetSharedEnvironmentSync(authenticatedWebViewFactory.CacheFolder);
            await authenticatedWebViewControl.InitializeAsync(coreWebView2Environment);
            // Without a matching view model or URL, nothing is navigated, no property changes are
            // followed and the clipboard is never watched for this load.
            if (this.DataContext is SymfoniaDesktopCloudSettingsViewModel viewModel
                && viewModel.OnlineAdministrationUrl != null)
            {
                // Navigate directly to source instead of using navigation service.
                authenticatedWebViewControl.WebViewControl.Source = viewModel.OnlineAdministrationUrl;

                viewModel.PropertyChanged += ViewModel_PropertyChanged;
                // Clipboard watching starts only when there is no company ID yet or the current
                // one still needs validation.
                if (string.IsNullOrEmpty(viewModel.ArchCompanyId) || viewModel.ArchCompanyIdValidationNeeded)
                {
                    this.AttachClipboardListener();
                }
            }
        }

        /// <summary>
        /// Keeps the hook and web view in step with the view model after load: an emptied
        /// ArchCompanyId re-attaches the hook, clearing ArchCompanyIdValidationNeeded detaches it,
        /// and a new non-null OnlineAdministrationUrl renavigates the existing web view.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!(sender is SymfoniaDesktopCloudSettingsViewModel viewModel))
                return;

            switch (e.PropertyName)
            {
                case nameof(SymfoniaDesktopCloudSettingsViewModel.ArchCompanyId):
                    if (string.IsNullOrEmpty(viewModel.ArchCompanyId))
                        this.AttachClipboardListener();
                    break;
                case nameof(SymfoniaDesktopCloudSettingsViewModel.ArchCompanyIdValidationNeeded):
                    if (!viewModel.ArchCompanyIdValidationNeeded)
                        this.RemoveClipboardListener();
                    break;
                case nameof(SymfoniaDesktopCloudSettingsViewModel.OnlineAdministrationUrl):
                    if (viewModel.OnlineAdministrationUrl != null)
                    {
                        // Navigate directly to source instead of using navigation service.
                        if (companyKeyWebView.Content is AuthenticatedWebView authenticatedWebViewControl)
                        {
                            authenticatedWebViewControl.WebViewControl.Source = viewModel.OnlineAdministrationUrl;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Listen for WM_CLIPBOARDUPDATE messages.
        /// </summary>
        private void AttachClipboardListener()
        {
            if (this._isClipboardAttached)
            {
                return;
            }

            // Prefers the presentation source this control is shown in, falling back to the handle
            // of the nearest Window. A zero handle means no window exists yet, so it returns with
            // the flag still false and a later call can retry.
            this._hwnd = (PresentationSource.FromVisual(this) as HwndSource)?.Handle ?? new WindowInteropHelper(this.GetRootWindow()).Handle;
            if (this._hwnd == IntPtr.Zero)
            {
                return;
            }

            this._source = HwndSource.FromHwnd(this._hwnd);
            this._source.AddHook(this.WndProc);
            AddClipboardFormatListener(this._hwnd);
            this._isClipboardAttached = true;
        }

        /// <summary>
        /// Stop listening for WM_CLIPBOARDUPDATE messages.
        /// </summary>
        private void RemoveClipboardListener()
        {
            if (!this._isClipboardAttached)
            {
                return;
            }

            // Only the message hook is removed; resetting the flag lets AttachClipboardListener
            // add it again later.
            this._source?.RemoveHook(this.WndProc);
            this._isClipboardAttached = false;
        }

        private IntPtr WndProc(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            if (msg == WM_CLIPBOARDUPDATE)
            {
                // Starts empty so a failed read just fails the match; Clipboard.GetText can throw
                // while another process holds the clipboard.
                string companyId = "";
                try
                {
                    companyId = Clipboard.GetText();
                }
                catch { }

                if (_companyKeyRegex.IsMatch(companyId))
                {
                    (this.DataContext as SymfoniaDesktopCloudSettingsViewModel).ArchCompanyId = companyId;
                }
                // The message is marked handled whether or not the text matched.
                handled = true;
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Walks up the logical tree to the first Window ancestor; if there is none, uses the
        /// application's main window.
        /// </summary>
        private Window GetRootWindow()
        {
            DependencyObject parent = this;
            while (parent != null)
            {
                if (parent is Window w)
                {
                    return w;
                }
                parent = LogicalTreeHelper.GetParent(parent);
            }
            return Application.Current.MainWindow;
        }

        /// <summary>
        /// Opens the online administration address in the system's default handler through shell
        /// execute; without a view model or URL it does nothing.
        /// </summary>
        public void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            if (!(this.DataContext is SymfoniaDesktopCloudSettingsViewModel viewModel)
                || viewModel.OnlineAdministrationUrl == null)
            {
                return;
            }

            var psi = new ProcessStartInfo($"{viewModel.OnlineAdministrationUrl}") { UseShellExecute = true };
            Process.Start(psi);
        }
    }
}
