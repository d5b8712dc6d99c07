using System;

namespace PrilaDex.Database.Interfaces
{
    /// <summary>
    /// A module that brings its database objects from one version of the module to another.
    /// </summary>
    public interface IModuleDatabaseUpgrader2
    {
        void UpgradeDatabase(Version fromVersion, Version toVersion);
    }
}
