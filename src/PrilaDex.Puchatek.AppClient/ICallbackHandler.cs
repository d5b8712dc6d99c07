namespace PrilaDex.Puchatek.AppClient
{
    public interface ICallbackHandler
    {
    }
}
