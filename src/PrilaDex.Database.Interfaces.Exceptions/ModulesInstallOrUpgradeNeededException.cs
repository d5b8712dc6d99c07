using System;

namespace PrilaDex.Database.Interfaces.Exceptions
{
    /// <summary>The company database lacks modules, or holds older ones, that must be installed or upgraded first.</summary>
    public class ModulesInstallOrUpgradeNeededException : Exception
    {
        public ModulesInstallOrUpgradeNeededException(string message)
            : base(message)
        {
        }
    }
}
