/*
 * States of a PZ inventory document, with Polish display labels. The values 4, 8, 16 and 32 run
 * from awaiting intake to settled, and none is zero.
 */
using System.ComponentModel;

namespace PrilaDex.Handel.Interfaces.Enums
{
    public enum InventoryDocumentPZStateEnum
    {
        [Description("Do przyjęcia")]
        ForTakeOn = 4,
        [Description("Rozliczone częściowo")]
        PartiallySettled = 8,
        [Description("Rozliczenie przygotowane")]
        SettlementPrepared = 16,
        [Description("Rozliczono")]
        Settled = 32
    }
}
