using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    /// <summary>
    /// Reads and writes INI-style profile settings. Each operation comes in two forms. The first
    /// takes a profile file name without the INI extension. The "User" form takes no profile and
    /// works on the current user's profile. Values are addressed by section and key. The typed
    /// getters read the same stored text as int, decimal or bool, so a value written with
    /// WriteProfileString must parse as the type read back. GetProfileSection and
    /// GetUserProfileSection return every key of a section with its value. RemoveProfileKey deletes
    /// one key, while RemoveProfileSection deletes every key in the section. Keep the named-profile
    /// and user-profile calls apart: the same section and key in each place are separate values.
    /// This contract defines no return value for a missing key, so each implementation decides what
    /// it gives back.
    /// </summary>
    public interface IProfileRepository
    {
        /// <summary>
        /// Zapis ciągu znaków do sekcji profilu.
        /// </summary>
        /// <param name="profile">Nazwa pliku profilu (bez rozszerzenia INI)</param>
        /// <param name="section">Nazwa sekcji</param>
        /// <param name="key">Klucz zapisu</param>
        /// <param name="value">Wartość zapisu</param>
        void WriteProfileString(string profile, string section, string key, string value);

        /// <summary>
        /// Zapis ciągu znaków do sekcji profilu
        /// </summary>
        /// <param name="section">Nazwa sekcji</param>
        /// <param name="key">Klucz zapisu</param>
        /// <param name="value">Wartość zapisu</param>
        void WriteUserProfileString(string section, string key, string value);

        /// <summary>
        /// Odczyt ciągu znaków z sekcji profilu
        /// </summary>
        /// <param name="profile">Nawa pliku profilu (bez rozszerzenia INI)</param>
        /// <param name="section">Nazwa sekcji</param>
        /// <param name="key">Klucz</param>
        /// <returns>Wartość klucza</returns>
        string GetProfileString(string profile, string section, string key);

        /// <summary>
        /// Odczyt ciągu znaków z sekcji profilu
        /// </summary>
        /// <param name="section">Nazwa sekcji</param>
        /// <param name="key">Klucz</param>
        /// <returns>Wartość klucza</returns>
        string GetUserProfileString(string section, string key);

        /// <summary>
        /// Odczyt liczby typu Int32 z sekcji profilu
        /// </summary>
        /// <param name="profile">Nawa pliku profilu (bez rozszerzenia INI)</param>
        /// <param name="section">Nazwa sekcji</param>
        /// <param name="key">Klucz</param>
        /// <returns>Wartość klucza</returns>
        int GetProfileInt(string profile, string section, string key);

        /// <summary>
        /// Odczyt liczby typu Int32 z sekcji profilu
        /// </summary>
        /// <param name="section">Nazwa sekcji</param>
        /// <param name="key">Klucz</param>
        /// <returns>Wartość klucza</returns>
        int GetUserProfileInt(string section, string key);

        /// <summary>
        /// Odczyt liczby typu Decimal z sekcji profilu
        /// </summary>
        /// <param name="profile">Nawa pliku profilu (bez rozszerzenia INI)</param>
        /// <param name="section">Nazwa sekcji</param>
        /// <param name="key">Klucz</param>
        /// <returns>Wartość klucza</returns>
        decimal GetProfileDecimal(string profile, string section, string key);

        /// <summary>
        /// Odczyt liczby typu Decimal z sekcji profilu
        /// </summary>
        /// <param name="section">Nazwa sekcji</param>
        /// <param name="key">Klucz</param>
        /// <returns>Wartość klucza</returns>
        decimal GetUserProfileDecimal(string section, string key);

        /// <summary>
        /// Odczyt liczby typu Boolean z sekcji profilu
        /// </summary>
        /// <param name="profile">Nawa pliku profilu (bez rozszerzenia INI)</param>
        /// <param name="section">Nazwa sekcji</param>
        /// <param name="key">Klucz</param>
        /// <returns>Wartość klucza</returns>
        bool GetProfileBool(string profile, string section, string key);

        /// <summary>
        /// Odczyt liczby typu Boolean z sekcji profilu
        /// </summary>
        /// <param name="section">Nazwa sekcji</param>
        /// <param name="key">Klucz</param>
        /// <returns>Wartość klucza</returns>
        bool GetUserProfileBool(string section, string key);

        /// <summary>
        /// Pobiera wszystkie klucze wraz z ich wartościami z sekcji profilu
        /// </summary>
        /// <param name="profile">Nawa pliku profilu (bez rozszerzenia INI)</param>
        /// <param name="section">Nazwa sekcji</param>
        /// <returns>Lista kluczy wraz z wartościami</returns>
        Dictionary<string, string> GetProfileSection(string profile, string section);

        /// <summary>
        /// Pobiera wszystkie klucze wraz z ich wartościami z sekcji profilu
        /// </summary>
        /// <param name="section">Nazwa sekcji</param>
        /// <returns>Lista kluczy wraz z wartościami</returns>
        Dictionary<string, string> GetUserProfileSection(string section);

        /// <summary>
        /// Usuwa klucz z sekcji wraz z jego zawartością
        /// </summary>
        /// <param name="profile">Nawa pliku profilu (bez rozszerzenia INI)</param>
        /// <param name="section">Nazwa sekcji</param>
        /// <param name="key">Klucz</param>
        void RemoveProfileKey(string profile, string section, string key);

        /// <summary>
        /// Usuwa klucz z sekcji wraz z jego zawartością
        /// </summary>
        /// <param name="section">Nazwa sekcji</param>
        /// <param name="key">Klucz</param>
        void RemoveUserProfileKey(string section, string key);

        /// <summary>
        /// Usuwa wszystkie klucze z sekcji wraz z zawartością
        /// </summary>
        /// <param name="profile">Nawa pliku profilu (bez rozszerzenia INI)</param>
        /// <param name="section">Nazwa sekcji</param>
        void RemoveProfileSection(string profile, string section);

        /// <summary>
        /// Usuwa wszystkie klucze z sekcji wraz z zawartością
        /// </summary>
        /// <param name="section">Nazwa sekcji</param>
        void RemoveUserProfileSection(string section);
    }
}
