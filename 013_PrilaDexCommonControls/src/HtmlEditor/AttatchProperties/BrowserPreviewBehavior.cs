/*
 * An attached Html property lets a WPF WebBrowser be bound to an HTML string: every value change
 * runs OnHtmlChanged, which wraps partial markup in a full UTF-8 page and loads it with
 * NavigateToString.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Common.Controls.HtmlEditor.AttatchProperties
{
    public class BrowserPreviewBehavior 
    {
        public static readonly DependencyProperty HtmlProperty =
            DependencyProperty.RegisterAttached("Html", typeof(string), typeof(BrowserPreviewBehavior), new FrameworkPropertyMetadata(OnHtmlChanged));

        [AttachedPropertyBrowsableForType(typeof(WebBrowser))]
        public static string GetHtml(WebBrowser d)
        {
            return (string)d.GetValue(HtmlProperty);
        }

        public static void SetHtml(
          WebBrowser d, string value)
        {
            d.SetValue(HtmlProperty, value);
        }

        static void OnHtmlChanged(
        DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // If the property is attached to anything other than a WebBrowser, changes are
            // ignored.
            WebBrowser webBrowser = d as WebBrowser;
            if (webBrowser != null)
            {
                string htmlContent = e.NewValue as string;
                // A null value is treated as empty, so it gets wrapped too and the browser shows
                // an empty page.
                htmlContent = htmlContent ?? "";
                // The match ignores case but looks only for the exact text "<html>", so a tag with
                // attributes such as "<html lang='en'>" does not count and that content is wrapped
                // as well.
                if (!htmlContent.ToLower().Contains("<html>"))
                {
                    htmlContent = string.Format(@"<html><head><meta http-equiv='Content-Type' content='text/html;charset=UTF-8'></head><body><div style=""position:relative; overflow:auto; padding:0; max-width: 1200px; min-width: 980px;""><div id=""user_field"" style=""overflow:auto; position:relative; border:none; padding:0; text-align:left;"">{0}</div></div></body></html>", htmlContent);
                }
                webBrowser.NavigateToString(htmlContent != null && htmlContent != string.Empty ? htmlContent : " ");
            }
        }
    }
}
