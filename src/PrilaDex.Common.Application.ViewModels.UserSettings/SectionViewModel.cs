using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PrilaDex.Common.Interfaces.Attributes.UserSettings;
using PrilaDex.Common.Interfaces.UserSettings;
using PrilaDex.Common.Wpf.ViewModel;

namespace PrilaDex.Common.Application.ViewModels.UserSettings
{
    /// <summary>
    /// A section of user settings on the settings screen: its name and its settings (the properties
    /// marked with SettingAttribute, in the order of their ids).
    /// </summary>
    public class SectionViewModel : ViewModelBase
    {
        public SectionViewModel(string name, Section section)
        {
            Name = name;
            SectionType = section.GetType();
            Items = SectionType.GetProperties()
                .Select(p => new { Property = p, Attribute = p.GetCustomAttribute<SettingAttribute>(true) })
                .Where(x => x.Attribute != null && x.Property.GetValue(section) != null)
                .OrderBy(x => x.Attribute.Id)
                .Select(x => new SettingViewModel(x.Attribute.Name, x.Property.GetValue(section)))
                .ToList();
        }

        public string Name { get; }

        public Type SectionType { get; }

        public IList<SettingViewModel> Items { get; }
    }
}
