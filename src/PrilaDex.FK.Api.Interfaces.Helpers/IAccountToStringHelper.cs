namespace PrilaDex.FK.Api.Interfaces.Helpers
{
    public interface IAccountToStringHelper
    {
    }
}
