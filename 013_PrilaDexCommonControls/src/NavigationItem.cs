/*
 * A Button that redirects its default style key so it takes its own theme style.
 */
using System.Windows.Controls;
using System.Windows;

namespace PrilaDex.Common.Controls
{
    public class NavigationItem : Button
    {
        static NavigationItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NavigationItem), new FrameworkPropertyMetadata(typeof(NavigationItem)));
        }
    }
}
