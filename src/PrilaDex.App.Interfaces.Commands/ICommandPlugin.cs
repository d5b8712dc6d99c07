namespace PrilaDex.App.Interfaces.Commands
{
    public interface ICommandPlugin<T>
    {
    }
}
