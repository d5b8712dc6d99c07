/*
 * Marks how a history element changed. The Description texts are the display labels, and Unchanged
 * has an empty label.
 */
using System.ComponentModel;

namespace PrilaDex.Handel.Interfaces.Enums
{
    public enum HistoryElementStatus : short
    {
        [Description("")]
        Unchanged = 0,
        [Description("Zmieniono")]
        Updated = 1,
        [Description("Dodano")]
        Created = 2,
        [Description("Usunięto")]
        Deleted = 3
    }
}
