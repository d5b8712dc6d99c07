/*
 * A Button whose static constructor makes WPF use the default style keyed by ToolbarButton rather
 * than the one for Button.
 */
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Common.Controls
{
    public class ToolbarButton : Button
    {
        static ToolbarButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolbarButton), new FrameworkPropertyMetadata(typeof(ToolbarButton)));
        }
    }
}
