namespace PrilaDex.App.Interfaces.Commands
{
    public class CommandWrapperPlugin<T>
    {
    }
}
