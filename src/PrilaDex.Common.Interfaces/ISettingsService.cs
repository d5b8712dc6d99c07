using System.IO;
using PrilaDex.Common.Interfaces.Enums;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The stored settings of the views and windows (sizes, layouts), each kept under a key at one level.
    /// </summary>
    public interface ISettingsService
    {
        void SaveSettings(SettingsLevel level, string key, MemoryStream stream);

        /// <summary>Gives null when nothing is stored under the key.</summary>
        void ReadSettings(SettingsLevel level, string key, out MemoryStream stream);

        bool IsExist(SettingsLevel level, string key);
    }
}
