using System.Windows;

namespace PrilaDex.App.Interfaces.Events
{
    /// <summary>
    /// Tells the tab which of its controls got the focus last, so that the focus can be put back.
    /// </summary>
    public class LastFocusedControlEvent
    {
        public LastFocusedControlEvent(object sender, UIElement control)
        {
            Sender = sender;
            Control = control;
        }

        public object Sender { get; }

        public UIElement Control { get; }
    }
}
