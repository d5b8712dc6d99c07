/*
 * Reads and saves plain text and RTF notes of an element. The Tables value says which table the
 * element id belongs to.
 */
using PrilaDex.Handel.Interfaces.Enums;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    public interface INotesRepository
    {
        bool HasNotes(int elementId, Tables type);
        string GetElementTextNote(int elementId, Tables type);
        /// <summary>
        /// Kind notes are read by kind id rather than by element id.
        /// </summary>
        string GetElementKindTextNote(int kindId, Tables type);
        void SaveElementTextNote(int elementId, Tables type, string note);
        string GetElementRtfNote(int elementId, Tables type);
        void SaveElementRtfNote(int elementId, Tables type, string note);
    }
}
