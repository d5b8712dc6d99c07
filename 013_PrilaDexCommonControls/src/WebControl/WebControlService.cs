/*
 * A facade that picks WebView2Service or WebBrowserService the first time any member is used.
 * Every member is then forwarded to that implementation, and the implementation's two events are
 * re-raised to this service's subscribers.
 */
using System;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Tools.StaticDependenciesWrappers.Windows;

namespace PrilaDex.Common.Controls.WebControl
{
    public class WebControlService : IWebControlService
    {
        private readonly IWebControlPreferenceService webControlPreferenceService;

        public WebControlService(IWebControlPreferenceService webControlPreferenceService)
        {
            this.webControlPreferenceService = webControlPreferenceService;
        }

        public event EventHandler ContextMenuCreateEvent;

        public event EventHandler NavigationCompletedEvent;

        private void ImplService_ContextMenuCreateEvent(object sender, EventArgs e)
        {
            // The sender passed on is the inner implementation, not this facade.
            ContextMenuCreateEvent?.Invoke(sender, e);
        }

        private void ImplService_NavigationCompletedEvent(object sender, EventArgs e)
        {
            NavigationCompletedEvent?.Invoke(sender, e);
        }

        private IWebControlService _ImplService;

        /// <summary>
        /// The choice is made once, from the preferences as they are on first access. The
        /// &amp;&amp; means the availability check runs only when UseNewVersion is true.
        /// </summary>
        private IWebControlService ImplService
        {
            get
            {
                if(_ImplService is null)
                {
                    if (webControlPreferenceService.UseNewVersion && webControlPreferenceService.IsNewVersionAvailable)
                    {
                        _ImplService = new WebView2Service(new PathWrapper(), new FileWrapper());
                    }
                    else
                    {
                        _ImplService = new WebBrowserService();
                    }
                    // Handlers are attached only once, when the implementation is created, so each
                    // inner event is forwarded exactly one time.
                    _ImplService.ContextMenuCreateEvent += ImplService_ContextMenuCreateEvent;
                    _ImplService.NavigationCompletedEvent += ImplService_NavigationCompletedEvent;
                }

                return _ImplService;
            }
        }

        public double ZoomFactor
        {
            get => ImplService.ZoomFactor; 
            set => ImplService.ZoomFactor = value;
        }

        public bool Visible
        {
            get => ImplService.Visible;
            set => ImplService.Visible = value;
        }

        public void Cleanup(bool dispose)
        {
            // Cleanup does not clear _ImplService, so later calls reuse the same implementation.
            // For WebBrowserService, GetControl would then create a new browser.
            ImplService.Cleanup(dispose);
        }

        public object GetControl()
        {
            return ImplService.GetControl();
        }

        public void Navigate(string uri)
        {
            ImplService.Navigate(uri);
        }

        public void NavigateToString(string htmlContent)
        {
            ImplService.NavigateToString(htmlContent);
        }

        public void Print()
        {
            ImplService.Print();
        }
    }
}
