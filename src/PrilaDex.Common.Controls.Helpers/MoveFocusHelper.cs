using System.Windows;
using System.Windows.Input;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>Moves keyboard focus out of an element to the next (or, with Shift, the previous) tab stop.</summary>
    public static class MoveFocusHelper
    {
        public static bool MoveFocus(UIElement element, bool backward) =>
            element != null && element.MoveFocus(new TraversalRequest(backward ? FocusNavigationDirection.Previous : FocusNavigationDirection.Next));
    }
}
