using System;

namespace PrilaDex.Database.Interfaces.Exceptions
{
    /// <summary>
    /// The user cancelled the installation or upgrade of a module in the company database.
    /// </summary>
    public class CompanyActionInstallOrUpgradeCancelException : Exception
    {
        public CompanyActionInstallOrUpgradeCancelException(string message) : base(message)
        {
        }
    }
}
