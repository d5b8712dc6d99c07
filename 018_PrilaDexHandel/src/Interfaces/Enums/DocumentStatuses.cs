/*
 * Settlement states with values 4 to 32; no member is zero.
 */
namespace PrilaDex.Handel.Interfaces.Enums
{
    public enum DocumentStatuses
    {
        PartialSettlement = 8,
        SettlementPrepared = 16,
        Settled = 32,
        NotSettled = 4
    }
}
