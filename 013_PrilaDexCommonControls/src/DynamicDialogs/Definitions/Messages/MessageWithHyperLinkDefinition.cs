/*
 * Builds the dialog message as a text block holding the plain message followed by a clickable
 * hyperlink, with the icon chosen from the message type. Clicking the link starts a process with
 * the link's URI, and Dispose detaches that click handler.
 */
using PrilaDex.Common.Interfaces;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace PrilaDex.Common.Controls.DynamicDialogs.Definitions.Messages
{
    public class MessageWithHyperLinkDefinition : MessageDefinition, IDisposable
    {
        private MessageWithHyperLink hyperMessage;
        private Hyperlink hLink;

        public MessageWithHyperLinkDefinition(MessageType messageType, MessageWithHyperLink message)
        {
            hyperMessage = message;
            Icon = GetIcon(messageType);
        }

        protected override TextBlock CreateDefaultTextBlockInstance()
        {
            TextBlock result = new TextBlock
            {
                Text = "",
                Margin = new Thickness(0, 0, 20, 0),
                TextWrapping = TextWrapping.Wrap,
                TextAlignment = System.Windows.TextAlignment.Left,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center
            };

            // Each Run inserts itself at the given position, so the message comes first and the
            // link text is appended after it.
            new Run(hyperMessage.Message, result.ContentStart);

            Run hLinkText = new Run(hyperMessage.HyperLinkText, result.ContentEnd);
            hLink = new Hyperlink(hLinkText, result.ContentEnd);

            // The Uri constructor throws UriFormatException for a string that is not a valid
            // absolute URI.
            hLink.NavigateUri = new Uri(hyperMessage.HyperLinkUri);
            hLink.Click += hyperLinkOnClick;

            return result;
        }

        private void hyperLinkOnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception from starting the process is swallowed, so a failed launch leaves
                // the dialog as it was.
                Process.Start(hyperMessage.HyperLinkUri);
            }
            catch
            {
            }
        }

        #region IDisposable Support

        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // hLink is null when the text block was never built.
                    if(hLink != null)
                        hLink.Click -= hyperLinkOnClick;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
