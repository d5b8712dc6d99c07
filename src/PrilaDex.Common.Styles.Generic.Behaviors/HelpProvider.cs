using System.Windows;

namespace PrilaDex.Common.Styles.Generic.Behaviors
{
    /// <summary>
    /// The help topic of a view or window (an attached property), which the help key opens.
    /// </summary>
    public static class HelpProvider
    {
        public static readonly DependencyProperty HelpTopicProperty =
            DependencyProperty.RegisterAttached("HelpTopic", typeof(string), typeof(HelpProvider));

        /// <summary>The element's help topic; null for no element.</summary>
        public static string GetHelpTopic(DependencyObject element) => (string)element?.GetValue(HelpTopicProperty);

        public static void SetHelpTopic(DependencyObject element, string topic) => element.SetValue(HelpTopicProperty, topic);
    }
}
