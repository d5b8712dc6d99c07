/*
 * Supplies a new WaitIndicator as the content that ThreadedVisualWrapper creates and shows on its
 * own background dispatcher thread.
 */
using PrilaDex.Common.Styles.Generic.Controls;
using System.Windows;

namespace PrilaDex.Common.Controls.ThreadedVisual
{
    public class ThreadedCircularBusyIndicator : ThreadedVisualWrapper
    {
        protected override UIElement CreateContentVisual()
        {
            return new WaitIndicator();
        }
    }
}
