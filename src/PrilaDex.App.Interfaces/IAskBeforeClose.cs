namespace PrilaDex.App.Interfaces
{
    public interface IAskBeforeClose
    {
    }
}
