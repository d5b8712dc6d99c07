namespace PrilaDex.App.Interfaces.BasUpdate
{
    public class BasUpdateInfoEx
    {
    }
}
