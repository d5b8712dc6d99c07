/*
 * Checks for, reads and saves the text note attached to an element id.
 */
namespace PrilaDex.Common.Business.Interfaces.Contractors.Repositiories
{
    public interface IContractorsNotesRepository
    {
        bool HasNote(int elementId);

        string GetElementNote(int elementId);

        void SaveElementNote(int elementId, string note);
    }
}
