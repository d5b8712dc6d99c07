/*
 * Chooses templates for instances of generic types by their open generic definition, so one
 * implicit template keyed on List<> serves both List<int> and List<string>.
 */
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Common.Controls.Selectors
{
    public class GenericTypeDataTemplateSelector : DataTemplateSelector
    {
        private DataTemplate DefaultDataTemplate;

        public GenericTypeDataTemplateSelector()
        {
            DefaultDataTemplate = new DataTemplate();
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            if (item != null && element != null && item.GetType().IsGenericType)
            {
                var key = new DataTemplateKey(item.GetType().GetGenericTypeDefinition());

                DataTemplate resourceTemplate = element.TryFindResource(key) as DataTemplate;
                // A generic item with no matching resource gets the shared empty template;
                // non-generic items, null items and containers that are not FrameworkElements get
                // null.
                return resourceTemplate == null ? DefaultDataTemplate : resourceTemplate;
            }

            return null;
        }
    }
}
