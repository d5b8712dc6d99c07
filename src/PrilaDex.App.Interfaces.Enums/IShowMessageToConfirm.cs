namespace PrilaDex.App.Interfaces.Enums
{
    public interface IShowMessageToConfirm
    {
    }
}
