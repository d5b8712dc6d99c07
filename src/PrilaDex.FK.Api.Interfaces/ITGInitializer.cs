namespace PrilaDex.FK.Api.Interfaces
{
    public interface ITGInitializer
    {
    }
}
