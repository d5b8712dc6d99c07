/*
 * Carries the ids of the contractors a repository reports as changed.
 */
using System.Collections.Generic;

namespace PrilaDex.Subjects.Interfaces.Contractors.Repositories
{
    /// <summary>
    /// Tells which contractors the repository changed.
    /// </summary>
    public class ContractorChangedEventArgs
    {
        public ContractorChangedEventArgs(IEnumerable<int> contractorsIds)
        {
            // The sequence is stored as given, not copied.
            ContractorsIds = contractorsIds;
        }

        public IEnumerable<int> ContractorsIds { get; }
    }
}
