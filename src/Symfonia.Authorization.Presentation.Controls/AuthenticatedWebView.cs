using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Controls;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Symfonia.Authorization.Application.Interfaces;

namespace Symfonia.Authorization.Presentation.Controls
{
    /// <summary>Creates the web views that show the cloud's pages as the signed-in user, over one cache folder.</summary>
    public interface IAuthenticatedWebViewFactory
    {
        /// <summary>The folder of the web views' persistent cache (their WebView2 user data).</summary>
        string CacheFolder { get; }

        Task<ContentControl> CreateWebViewAsync();
    }

    public class AuthenticatedWebViewFactory : IAuthenticatedWebViewFactory
    {
        private readonly IAuthSessionManager _authSessionManager;

        public AuthenticatedWebViewFactory(IAuthSessionManager authSessionManager)
        {
            _authSessionManager = authSessionManager;
        }

        public string CacheFolder { get; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PrilaDex", "WebView2");

        public Task<ContentControl> CreateWebViewAsync()
        {
            Directory.CreateDirectory(CacheFolder);
            return Task.FromResult<ContentControl>(new AuthenticatedWebView(_authSessionManager));
        }
    }

    /// <summary>
    /// A web view whose requests carry the signed-in user's token (an Authorization: Bearer header), so the cloud's
    /// pages open in the user's session.
    /// </summary>
    public class AuthenticatedWebView : ContentControl, IDisposable
    {
        private readonly IAuthSessionManager _authSessionManager;
        private string _token;

        public AuthenticatedWebView(IAuthSessionManager authSessionManager)
        {
            _authSessionManager = authSessionManager;
            WebViewControl = new WebView2();
            Content = WebViewControl;
        }

        public WebView2 WebViewControl { get; private set; }

        /// <summary>Starts the browser in the given environment and adds the user's token to every request it makes.</summary>
        public async Task InitializeAsync(CoreWebView2Environment environment)
        {
            _token = await _authSessionManager.GetTokenAsync(false);
            await WebViewControl.EnsureCoreWebView2Async(environment);
            WebViewControl.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
            WebViewControl.CoreWebView2.WebResourceRequested += OnWebResourceRequested;
        }

        private void OnWebResourceRequested(object sender, CoreWebView2WebResourceRequestedEventArgs e)
        {
            if (!string.IsNullOrEmpty(_token))
            {
                e.Request.Headers.SetHeader("Authorization", "Bearer " + _token);
            }
        }

        public void Dispose()
        {
            if (WebViewControl == null)
            {
                return;
            }
            if (WebViewControl.CoreWebView2 != null)
            {
                WebViewControl.CoreWebView2.WebResourceRequested -= OnWebResourceRequested;
            }
            WebViewControl.Dispose();
            WebViewControl = null;
            Content = null;
        }
    }
}
