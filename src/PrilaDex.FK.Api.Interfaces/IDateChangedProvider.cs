namespace PrilaDex.FK.Api.Interfaces
{
    public interface IDateChangedProvider
    {
    }
}
