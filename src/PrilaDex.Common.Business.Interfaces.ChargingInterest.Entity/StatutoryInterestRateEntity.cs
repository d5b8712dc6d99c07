namespace PrilaDex.Common.Business.Interfaces.ChargingInterest.Entity
{
    public class StatutoryInterestRateEntity
    {
    }
}
