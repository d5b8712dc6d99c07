using System;

namespace PrilaDex.LicenceUse.Interfaces
{
    /// <summary>
    /// Describes a module's licence to the licence-use list: the module, its licence prefix and
    /// the right that guards it.
    /// </summary>
    public interface IModuleLicenceUse
    {
        string ModuleName { get; }

        string LicencePrefix { get; }

        Guid RightGuid { get; }
    }
}
