using System.Collections.Generic;

namespace PrilaDex.Administration.Interfaces.Messages
{
    /// <summary>
    /// Sent (through the messenger) after companies were disconnected from the program, or
    /// deleted: which of them were, and which were not.
    /// </summary>
    public class DisconnectCompaniesResult
    {
        public DisconnectCompaniesResult(IList<ICompanyInfo> disconnected, IList<ICompanyInfo> notDisconnected, bool deleted)
        {
            Disconnected = disconnected ?? new List<ICompanyInfo>();
            NotDisconnected = notDisconnected ?? new List<ICompanyInfo>();
            Deleted = deleted;
        }

        public IList<ICompanyInfo> Disconnected { get; }

        public IList<ICompanyInfo> NotDisconnected { get; }

        /// <summary>True when the companies' databases were deleted, not only disconnected.</summary>
        public bool Deleted { get; }
    }
}
