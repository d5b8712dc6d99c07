/*
 * Stores per-key, per-layout settings through ILayoutSettingsRepository. Layouts pass between
 * callers and the repository as MemoryStreams converted to and from strings by the inherited
 * SettingsService helpers. The generic overloads serialize or deserialize a settings object as XML
 * through those stream methods. Save and read failures are logged and swallowed. Remove, list,
 * exists and the plain key/value settings pass straight to the repository, so their exceptions
 * reach the caller.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Tools;
using System;
using System.IO;
using System.Xml.Serialization;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class LayoutSettingsService : SettingsService, ILayoutSettingsService
    {
        private readonly ILayoutSettingsRepository layoutSettingsRepository;
        public LayoutSettingsService(ILayoutSettingsRepository layoutSettingsRepository)
        {
            this.layoutSettingsRepository = layoutSettingsRepository;
        }

        public void SaveLayoutSettings(string settingKey, string layoutName, MemoryStream stream)
        {
            try
            {
                layoutSettingsRepository.SaveLayoutSettings(settingKey, layoutName, ConvertStreamToString(stream));
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, $"Nieudana próba zapisu ustawień: {ex.Message}");
            }
        }

        /// <summary>
        /// The out stream is null when nothing is stored, the stored text is empty, or reading
        /// fails. Assigning it in finally sets it on every path. The caller owns and disposes a
        /// returned stream.
        /// </summary>
        public void ReadLayoutSettings(string settingKey, string layoutName, out MemoryStream stream)
        {
            string xml = string.Empty;
            MemoryStream stm = null;
            try
            {
                layoutSettingsRepository.ReadLayoutSettings(settingKey, layoutName, out xml);
                if (!string.IsNullOrEmpty(xml))
                {
                    stm = ConvertStringToStream(xml);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, $"Nieudana próba odczytu ustawień: {ex.Message}");
            }
            finally
            {
                stream = stm;
            }
        }

        public void RemoveLayoutSettings(string settingKey, string layoutName)
        {
            layoutSettingsRepository.RemoveLayoutSettings(settingKey, layoutName);
        }

        public System.Collections.Generic.IEnumerable<string> GetLayoutSettings(string settingKey)
        {
            return layoutSettingsRepository.GetLayoutSettings(settingKey);
        }

        public bool IsExist(string settingKey, string layoutName)
        {
            return layoutSettingsRepository.IsExist(settingKey, layoutName);
        }

        /// <summary>
        /// Serialization happens outside the try in SaveLayoutSettings, so a settings object that
        /// cannot be serialized throws to the caller.
        /// </summary>
        public void SaveLayoutSettings<T>(string settingKey, string layoutName, T settings) where T : class
        {
            XmlSerializer serializer = ObjectExtensions.GetSerializer<T>();
            using (MemoryStream stm = new MemoryStream())
            {
                serializer.Serialize(stm, settings);
                SaveLayoutSettings(settingKey, layoutName, stm);
            }
        }

        /// <summary>
        /// Returns null when no layout is stored. The stream from ReadLayoutSettings is disposed
        /// here, and deserialization errors are not caught.
        /// </summary>
        public T GetLayoutSettings<T>(string settingKey, string layoutName) where T : class
        {
            MemoryStream stm = null;
            ReadLayoutSettings(settingKey, layoutName, out stm);
            T ret = null;
            if (stm != null)
            {
                ret = ObjectExtensions.GetSerializer<T>().Deserialize(stm) as T;
                stm.Dispose();
            }
            return ret;
        }

        public void SaveSettings(string key, string value)
        {
            layoutSettingsRepository.SaveSettings(key, value);
        }

        public void ReadSettings(string key, out string value)
        {
            layoutSettingsRepository.ReadSettings(key, out value);
        }
    }
}
