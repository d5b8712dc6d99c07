/*
 * Settlement mode stored as short: 0 automatic, 1 not settled, 2 settled.
 */
namespace PrilaDex.Handel.Interfaces.Enums
{
    public enum ManualSettlementStatus : short
    {
        Automatic = 0,
        NotSettled = 1,
        Settled = 2
    }
}
