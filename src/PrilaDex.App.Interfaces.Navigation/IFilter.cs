namespace PrilaDex.App.Interfaces.Navigation
{
    public interface IFilter
    {
    }
}
