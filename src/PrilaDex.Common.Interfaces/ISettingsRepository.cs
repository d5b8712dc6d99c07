/*
 * Declares one store for plain settings by key and for named layouts under a setting key, all held
 * as strings. It adds checking for and removing a plain key to members named as in
 * ILayoutSettingsRepository.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Users.Interfaces.Services;
using System.Collections.Generic;
using System.Linq;
using System;

namespace PrilaDex.Common.Interfaces
{
    public interface ISettingsRepository
    {
        /// <summary>
        /// The one-argument IsExist checks a plain key, while the two-argument overload below
        /// checks a layout name under a setting key.
        /// </summary>
        bool IsExist(string name);
        void ReadSettings(string key, out string value);
        void RemoveSettings(string key);
        void SaveSettings(string key, string value);
        void SaveLayoutSettings(string settingKey, string layoutName, string value);
        void ReadLayoutSettings(string settingKey, string layoutName, out string value);
        void RemoveLayoutSettings(string settingKey, string layoutName);
        IEnumerable<string> GetLayoutSettings(string settingKey);
        bool IsExist(string settingKey, string layoutName);
    }
}
