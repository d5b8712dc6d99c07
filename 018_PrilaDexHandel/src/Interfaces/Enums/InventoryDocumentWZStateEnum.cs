/*
 * Release states of a WZ inventory document, with Polish display labels. They take 4, 8, 16 and
 * 32, the same numbers as the matching release states in SaleDocumentStateEnum.
 */
using System.ComponentModel;

namespace PrilaDex.Handel.Interfaces.Enums
{
    public enum InventoryDocumentWZStateEnum
    {
        [Description("Do wydania")]
        NotReleased = 4,
        [Description("Wydanie częściowe")]
        PartiallyReleased = 8,
        [Description("Wydanie przygotowane")]
        ReleasePrepared = 16,
        [Description("Towar wydano")]
        ProductReleased = 32
    }
}
