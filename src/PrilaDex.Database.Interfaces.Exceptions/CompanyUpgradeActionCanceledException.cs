using System;

namespace PrilaDex.Database.Interfaces.Exceptions
{
    /// <summary>
    /// The user cancelled the upgrade of the company database while the company was opened.
    /// </summary>
    public class CompanyUpgradeActionCanceledException : Exception
    {
        public CompanyUpgradeActionCanceledException(string message) : base(message)
        {
        }
    }
}
