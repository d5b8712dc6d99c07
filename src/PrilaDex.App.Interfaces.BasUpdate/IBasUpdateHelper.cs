namespace PrilaDex.App.Interfaces.BasUpdate
{
    public interface IBasUpdateHelper
    {
    }
}
