using System;
using System.Reflection;
using PrilaDex.Common.Wpf.ViewModel;

namespace PrilaDex.Common.Application.ViewModels.UserSettings
{
    /// <summary>
    /// One user setting (a Setting&lt;T&gt; property of a section) on the settings screen: its name,
    /// the type of its value, and the value being edited, written back by Apply.
    /// </summary>
    public class SettingViewModel : ViewModelBase
    {
        private readonly object setting;
        private readonly PropertyInfo valueProperty;
        private object settingValue;

        public SettingViewModel(string name, object setting)
        {
            Name = name;
            this.setting = setting;
            valueProperty = setting.GetType().GetProperty("Value");
            SettingType = valueProperty.PropertyType;
            settingValue = valueProperty.GetValue(setting);
        }

        public string Name { get; }

        public Type SettingType { get; }

        public object SettingValue
        {
            get { return settingValue; }
            set
            {
                settingValue = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Writes the edited value into the setting (converted to its type).</summary>
        public void Apply()
        {
            object value = settingValue;
            if (value != null && !SettingType.IsInstanceOfType(value))
            {
                value = SettingType.IsEnum
                    ? Enum.Parse(SettingType, value.ToString())
                    : Convert.ChangeType(value, SettingType, System.Globalization.CultureInfo.CurrentCulture);
            }

            valueProperty.SetValue(setting, value);
        }
    }
}
