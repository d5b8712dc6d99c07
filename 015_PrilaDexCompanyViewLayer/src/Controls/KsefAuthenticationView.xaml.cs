/*
 * Hosts an authenticated web view that loads the view model's KSeF address. On load, a
 * service-located factory creates the web view, which is placed in the ksefWebView content host.
 * It is then initialized on the shared environment for the factory's cache folder and only
 * afterwards pointed at the URL; on unload it is disposed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PrilaDex.Company.ApplicationLayer.ViewModel;
using Symfonia.Authorization.Application.Interfaces;
using Symfonia.Authorization.Presentation.Controls;
using Symfonia.Common.Defs;
using SymfoniaDesktopCloudSettingsViewModel = PrilaDex.Company.ApplicationLayer.ViewModel.LorvomexDesktopCloudSettingsViewModel;

namespace PrilaDex.Company.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for KsefAuthenticationView.xaml
    /// </summary>
    public partial class KsefAuthenticationView : UserControl
    {
        public KsefAuthenticationView()
        {
            this.InitializeComponent();
            this.Loaded += this.KsefAuthenticationView_LoadedAsync;
            this.Unloaded += this.KsefAuthenticationView_Unloaded;
        }

        /// <summary>
        /// Only the web view is disposed; the Loaded and Unloaded handlers stay attached, so a
        /// later load of this instance builds a fresh web view.
        /// </summary>
        private void KsefAuthenticationView_Unloaded(object sender, RoutedEventArgs e)
        {
            if (ksefWebView.Content is AuthenticatedWebView authenticatedWebView)
            {
                authenticatedWebView.Dispose();
            }
        }

        private async void KsefAuthenticationView_LoadedAsync(object sender, RoutedEventArgs e)
        {
            // Create WebView with factory-managed persistent cache
            var authenticatedWebViewFactory = Symfonia.Common.Defs.FServiceLocator.GetInstance<IAuthenticatedWebViewFactory>();
            var webView = await authenticatedWebViewFactory.CreateWebViewAsync();
            var authenticatedWebViewControl = webView as AuthenticatedWebView;
            // Any other factory result ends loading with an exception before anything is shown.
            if (authenticatedWebViewControl == null)
                throw new InvalidOperationException("Factory must return AuthenticatedWebView instance");

            ksefWebView.Content = authenticatedWebViewControl;
            // Use shared factory-managed environment
            var coreWebView2Environment = Symfonia.Authorization.Presentation.Services.SharedWebView2EnvironmentManager.GetSharedEnvironmentSync(authenticatedWebViewFactory.CacheFolder);
            await authenticatedWebViewControl.InitializeAsync(coreWebView2Environment);
            // Navigation happens only after InitializeAsync completes; with no matching view model
            // or a null KSeFUrl, the initialized web view is left without a source.
            if (this.DataContext is SymfoniaDesktopCloudSettingsViewModel viewModel
                && viewModel.KSeFUrl != null)
            {
                authenticatedWebViewControl.WebViewControl.Source = viewModel.KSeFUrl;
            }
        }
    }
}
