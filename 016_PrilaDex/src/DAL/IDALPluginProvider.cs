using Symfonia.Common.DAL;

namespace PrilaDex.DAL
{
    /// <summary>
    /// Sposoby połączenia z bazą danych.
    /// </summary>
    public enum DBEngine
    {
        /// <summary>
        /// My SQL.
        /// </summary>
        MySql = 0,

        /// <summary>
        /// MS SQL.
        /// </summary>
        MsSql = 1,
    }

    /// <summary>
    /// Returns the data-access plugin for the chosen database engine.
    /// </summary>
    public interface IDALPluginProvider
    {
        IDALPlugin GetDALPlugin(DBEngine engine);
    }
}
