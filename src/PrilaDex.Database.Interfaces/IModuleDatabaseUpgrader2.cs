using System;

namespace PrilaDex.Database.Interfaces
{
    /// <summary>
    /// A module that upgrades its database objects from one version of it to another.
    /// </summary>
    public interface IModuleDatabaseUpgrader2
    {
        void UpgradeDatabase(Version fromVersion, Version toVersion);
    }
}
