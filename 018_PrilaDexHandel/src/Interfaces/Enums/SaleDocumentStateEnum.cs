/*
 * Release state of a sale document, with Polish display labels. The release stages take 4, 8, 16
 * and 32, then 64 means not released, 128 cancelled and 256 imported from a department. Unknown is
 * 0.
 */
using System.ComponentModel;

namespace PrilaDex.Handel.Interfaces.Enums
{
    public enum SaleDocumentStateEnum
    {
        [Description("Nieokreślony")]
        Unknown = 0,
        [Description("Do wydania")]
        NotReleased = 4,
        [Description("Wydanie częściowe")]
        PartiallyReleased = 8,
        [Description("Wydanie przygotowane")]
        ReleasePrepared = 16,
        [Description("Wydano")]
        Released = 32,
        [Description("Nie wydano")]
        UnReleased = 64,
        [Description("ANULOWANO")]
        Cancelled = 128,
        [Description("Zaimportowano z oddziału")]
        ImportedFromDepartment = 256
    }
}
