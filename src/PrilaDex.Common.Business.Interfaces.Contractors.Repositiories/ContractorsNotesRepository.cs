using System;

namespace PrilaDex.Common.Business.Interfaces.Contractors.Repositiories
{
    /// <summary>
    /// Stand-in for the common store of contractors' notes, whose tables no file of the first commit gives:
    /// each request says so.
    /// </summary>
    public class ContractorsNotesRepository : IContractorsNotesRepository
    {
        public bool HasNote(int elementId) => throw NotHere();
        public string GetElementNote(int elementId) => throw NotHere();
        public void SaveElementNote(int elementId, string note) => throw NotHere();

        private static NotSupportedException NotHere() =>
            new NotSupportedException("Notatki kontrahentów bazy firmy nie są tu opisane: nie ma ich w tym programie.");
    }
}
