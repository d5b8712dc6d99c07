/*
 * Declares the layout store in stream form. A layout under a key and a name is saved and read as a
 * MemoryStream, or, through the generic pair, as an object of a reference type. Plain settings
 * stay strings kept by key.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Tools;
using System.IO;
using System.Xml.Serialization;
using System;

namespace PrilaDex.Common.Interfaces
{
    public interface ILayoutSettingsService
    {
        void SaveLayoutSettings(string settingKey, string layoutName, MemoryStream stream);
        /// <summary>
        /// The stream is an out parameter, so the method assigns it and the caller passes no stream
        /// of its own to fill.
        /// </summary>
        void ReadLayoutSettings(string settingKey, string layoutName, out MemoryStream stream);
        void RemoveLayoutSettings(string settingKey, string layoutName);
        System.Collections.Generic.IEnumerable<string> GetLayoutSettings(string settingKey);
        bool IsExist(string settingKey, string layoutName);
        void SaveLayoutSettings<T>(string settingKey, string layoutName, T settings) where T : class;
        T GetLayoutSettings<T>(string settingKey, string layoutName) where T : class;
        void SaveSettings(string key, string value);
        void ReadSettings(string key, out string value);
    }
}
