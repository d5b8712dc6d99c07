namespace PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces
{
    public interface IRegistrationDataRepository
    {
    }
}
