/*
 * Lists the ways interest is charged: none, statutory, or a fixed daily rate.
 */
namespace PrilaDex.Common.Business.Interfaces.ChargingInterest.Enums
{
    public enum ChargingInterestMethod
    {
        WithoutChargingInterest,
        StatutoryInterest,
        FixedDailyInterestRate
    }
}
