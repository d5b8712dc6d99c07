/*
 * Declares text values stored under a setting key and a layout name, plus plain settings under a
 * single key. Each read hands its value back through an out parameter, not a return value.
 */
using System.Collections.Generic;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// Keeps the user's settings and named grid layouts as text.
    /// </summary>
    public interface ILayoutSettingsRepository
    {
        void SaveLayoutSettings(string settingKey, string layoutName, string value);

        void ReadLayoutSettings(string settingKey, string layoutName, out string value);

        void RemoveLayoutSettings(string settingKey, string layoutName);

        IEnumerable<string> GetLayoutSettings(string settingKey);

        bool IsExist(string settingKey, string layoutName);

        void SaveSettings(string key, string value);

        void ReadSettings(string key, out string value);
    }
}
