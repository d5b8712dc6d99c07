/*
 * General states of an inventory document, with Polish display labels. Unknown, Cancelled and
 * ImportedFromDepartment use the same numbers, 0, 128 and 256, as in SaleDocumentStateEnum.
 */
using System.ComponentModel;

namespace PrilaDex.Handel.Interfaces.Enums
{
    public enum InventoryDocumentGeneralStateEnum
    {
        [Description("Nieokreślony")]
        Unknown = 0,
        [Description("Do rozliczenia")]
        ForSettlement = 4,
        [Description("ANULOWANO")]
        Cancelled = 128,
        [Description("Zaimportowano z oddziału")]
        ImportedFromDepartment = 256
    }
}
