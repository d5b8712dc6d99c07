/*
 * Wraps a WinForms WebBrowser behind IWebControlService. GetControl creates the browser on first
 * call and loads an empty page. After each completed navigation, the service hooks the context
 * menu, reapplies any non-default zoom and raises NavigationCompletedEvent. Most methods do
 * nothing before GetControl, but Visible and Print use the control directly, so GetControl must be
 * called first.
 */
using System;
using System.Windows.Forms;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Tools.StaticDependenciesWrappers.Windows;

namespace PrilaDex.Common.Controls.WebControl
{
    public class WebBrowserService : IWebControlService
    {
        public event EventHandler ContextMenuCreateEvent;

        public event EventHandler NavigationCompletedEvent;

        private WebBrowser WebControl;

        /// <summary>
        /// The factor can be set before the control exists. It is then applied on the next
        /// DocumentCompleted, as long as it is not 1.
        /// </summary>
        private double _ZoomFactor = 1.0;

        public double ZoomFactor
        {
            get
            {
                return _ZoomFactor;
            }
            set
            {
                _ZoomFactor = value;
                DoZoom();
            }
        }

        public bool Visible
        {
            get
            {
                return WebControl.Visible;
            }

            set
            {
                WebControl.Visible = value;
            }
        }

        /// <summary>
        /// Detaches the event handlers. If dispose is true the browser is disposed; if false, it is
        /// only dropped and whoever holds the control keeps ownership.
        /// </summary>
        public void Cleanup(bool dispose)
        {
            if (WebControl != null)
            {
                if (WebControl != null)
                {
                    WebControl.DocumentCompleted -= WebControl_DocumentCompleted;
                    if (WebControl.Document != null)
                    {
                        WebControl.Document.ContextMenuShowing -= Document_ContextMenuShowing;
                    }
                }

                if (dispose)
                {
                    // The using statement captures the control when the block starts, so the
                    // original instance is still disposed even though the field is set to null
                    // inside.
                    using (WebControl)
                    {
                        WebControl = null;
                    }
                }
                else
                {
                    WebControl = null;
                }
            }
        }

        public object GetControl()
        {
            if (WebControl == null)
            {
                WebControl = new WebBrowser();
                WebControl.DocumentCompleted += WebControl_DocumentCompleted;
                // The empty string is replaced in NavigateToString with a minimal "<!DOCTYPE
                // html><html />" page.
                NavigateToString(string.Empty);
            }

            return WebControl;
        }

        public void Navigate(string uri)
        {
            if (WebControl != null)
            {
                WebControl.Navigate(uri);
            }
        }

        public void NavigateToString(string htmlContent)
        {
            if (WebControl != null)
            {
                if (string.IsNullOrEmpty(htmlContent))
                {
                    htmlContent = "<!DOCTYPE html><html />";
                }

                // The browser first goes to about:blank and any current document is emptied, then
                // the new markup is assigned through DocumentText.
                WebControl.Navigate("about:blank");
                if (WebControl.Document != null)
                {
                    WebControl.Document.Write(string.Empty);
                }

                WebControl.DocumentText = htmlContent;
            }
        }

        public void Print()
        {
            if (WebControl.Document != null)
            {
                WebControl.ShowPrintDialog();
            }
        }

        private void DoZoom()
        {
            if (WebControl != null)
            {
                HtmlDocument doc = WebControl.Document;
                // This assumes the loaded document has a head element. Each call appends another
                // script element that defines SetZoom, then runs it.
                HtmlElement head = doc.GetElementsByTagName("head")[0];
                HtmlElement scriptEl = doc.CreateElement("script");
                // ToString follows the current culture, so 1.25 can come out as "1,25", which is
                // not valid JavaScript. The replace turns it into "1.25".
                scriptEl.SetAttribute("text", "function SetZoom() { document.body.style.zoom=" + ZoomFactor.ToString().Replace(",", ".") + "; }");
                head.AppendChild(scriptEl);
                WebControl.Document.InvokeScript("SetZoom");
            }
        }

        private void WebControl_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Every navigation produces a new Document, so the context-menu handler is attached
            // again each time.
            WebControl.Document.ContextMenuShowing += Document_ContextMenuShowing;
            if (_ZoomFactor != 1)
            {
                DoZoom();
            }

            NavigationCompletedEvent?.Invoke(this, new EventArgs());
        }

        private void Document_ContextMenuShowing(object sender, HtmlElementEventArgs e)
        {
            ContextMenuCreateEvent?.Invoke(this, new EventArgs());
            // Setting ReturnValue to false stops the browser's own context menu, so only
            // subscribers to ContextMenuCreateEvent respond.
            e.ReturnValue = false;
        }
    }
}
