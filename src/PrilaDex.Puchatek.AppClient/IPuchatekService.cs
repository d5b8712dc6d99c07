namespace PrilaDex.Puchatek.AppClient
{
    public interface IPuchatekService
    {
    }
}
