namespace PrilaDex.Common.Interfaces.UserSettings
{
    /// <summary>
    /// A user setting: its value and the default it starts from.
    /// </summary>
    public class Setting<T>
    {
        public Setting(T defaultValue)
        {
            DefaultValue = defaultValue;
            Value = defaultValue;
        }

        public T DefaultValue { get; }

        public T Value { get; set; }

        public static implicit operator T(Setting<T> setting) => setting == null ? default(T) : setting.Value;
    }

    /// <summary>
    /// Creates user settings.
    /// </summary>
    public static class Settings
    {
        /// <summary>A setting that starts from the default value.</summary>
        public static Setting<T> Default<T>(T defaultValue) => new Setting<T>(defaultValue);
    }
}
