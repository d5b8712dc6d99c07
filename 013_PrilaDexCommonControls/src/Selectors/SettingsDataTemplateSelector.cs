using PrilaDex.Common.Application.ViewModels.UserSettings;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Common.Controls.Selectors
{
    /// <summary>
    /// <para>Selektor <see cref="DataTemplate"/> dla ustawień użytkownika. <b>Uwaga!</b> szablony muszą znajdować się w zasobach wywołanego widoku, nie dodawaj ich do obiektu Window.Resource. </para>
    /// <para>W szablonach muszą znajdować się bindingi:</para>
    /// <code>&lt;CheckBox IsChecked="{Binding SettingValue}" /&gt;</code>
    /// <para>Dla sekcji:</para>
    /// <code>&lt;ItemsControl ItemsSource="{Binding Items}" /&gt;</code>
    /// <para>Dostarczone typy szablonów to: ( string, int, bool, enum, section ) - implementuj pozostałe w razie potrzeby.</para>
    /// </summary>
    public class SettingsDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Maps a setting's value type to the resource key of its template. Only exact types match,
        /// except that enums are handled by the IsEnum check.
        /// </summary>
        private readonly Dictionary<Type, string> templates;
        public SettingsDataTemplateSelector()
        {
            templates = new Dictionary<Type, string>()
            {
                { typeof(string), "TextBoxWithLabelForString" },
                { typeof(Int32), "TextBoxWithLabelForNumeric" },
                { typeof(Boolean), "CheckBoxWithLabel" },
                { typeof(Enum), "ComboBoxWithLabelForEnum" },
                { typeof(SectionViewModel), "Section" }
            };
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;

            // Lookup order: the exact SettingType, then a SettingViewModel entry, then Enum for
            // any enum type. Other types, such as long or double, get null.
            if (item is SettingViewModel settingVM)
            {
                if (templates.TryGetValue(settingVM.SettingType, out string template))
                {
                    return GetTemplateFromResources(template, element);
                }

                if (templates.TryGetValue(typeof(SettingViewModel), out string type))
                {
                    return GetTemplateFromResources(type, element);
                }

                // Needed because a concrete enum type never equals typeof(Enum) as a key.
                if (settingVM.SettingType.IsEnum && templates.TryGetValue(typeof(Enum), out string enumERROR))
                {
                    return GetTemplateFromResources(enumERROR, element);
                }
            }

            // Sections try their own SectionType first, then fall back to the Section template.
            if (item is SectionViewModel sectionVM)
            {
                if (templates.TryGetValue(sectionVM.SectionType, out string sectionTemplate))
                {
                    return GetTemplateFromResources(sectionTemplate, element);
                }

                if (templates.TryGetValue(typeof(SectionViewModel), out string template))
                {
                    return GetTemplateFromResources(template, element);
                }
            }

            return null;
        }

        /// <summary>
        /// Requires a FrameworkElement container whose resources reach the key; FindResource throws
        /// when the key is missing.
        /// </summary>
        private DataTemplate GetTemplateFromResources(string key, FrameworkElement element)
        {
            return element.FindResource(key) as DataTemplate;
        }
    }
}
