namespace PrilaDex.App.Interfaces
{
    public interface IClosingFrame
    {
    }
}
