namespace PrilaDex.OnlineLicencing.Interfaces
{
    public interface IFunctionalitiesService
    {
    }
}
