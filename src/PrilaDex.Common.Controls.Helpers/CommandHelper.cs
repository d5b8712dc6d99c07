/*
 * Three attached properties registered with FrameworkPropertyMetadataOptions.Inherits, so a value
 * set on one container is read back by GetX on every element below it that has no value of its
 * own, and one assignment reaches all buttons inside. Each GetX/SetX pair is the static accessor
 * pattern XAML needs for an attached property named X; it reads or writes only the element passed
 * in.
 */
using System.Windows;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>
    /// Attached properties, inherited down the tree, that tell command buttons and button groups
    /// which list control their shortcuts and parameters belong to, and which view and control
    /// host them.
    /// </summary>
    public static class CommandHelper
    {
        /// <summary>
        /// Typed as UIElement, so SetValue throws on a value of any other type; the default is null
        /// until an ancestor sets it.
        /// </summary>
        public static readonly DependencyProperty BindableCurrentItemSourceProperty =
            DependencyProperty.RegisterAttached("BindableCurrentItemSource", typeof(UIElement), typeof(CommandHelper),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static UIElement GetBindableCurrentItemSource(DependencyObject element)
        {
            // The cast cannot fail, because the property accepts only UIElement values or null.
            return (UIElement)element.GetValue(BindableCurrentItemSourceProperty);
        }

        public static void SetBindableCurrentItemSource(DependencyObject element, UIElement value)
        {
            element.SetValue(BindableCurrentItemSourceProperty, value);
        }

        /// <summary>
        /// Typed object, unlike the item source, so any value is accepted and readers must cast
        /// what they get.
        /// </summary>
        public static readonly DependencyProperty MainViewProperty =
            DependencyProperty.RegisterAttached("MainView", typeof(object), typeof(CommandHelper),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static object GetMainView(DependencyObject element)
        {
            return element.GetValue(MainViewProperty);
        }

        public static void SetMainView(DependencyObject element, object value)
        {
            element.SetValue(MainViewProperty, value);
        }

        public static readonly DependencyProperty MainControlProperty =
            DependencyProperty.RegisterAttached("MainControl", typeof(object), typeof(CommandHelper),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static object GetMainControl(DependencyObject element)
        {
            return element.GetValue(MainControlProperty);
        }

        public static void SetMainControl(DependencyObject element, object value)
        {
            element.SetValue(MainControlProperty, value);
        }
    }
}
