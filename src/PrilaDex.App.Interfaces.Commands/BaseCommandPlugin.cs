namespace PrilaDex.App.Interfaces.Commands
{
    public class BaseCommandPlugin<T>
    {
    }
}
