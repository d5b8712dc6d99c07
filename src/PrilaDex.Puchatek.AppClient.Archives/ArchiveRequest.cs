namespace PrilaDex.Puchatek.AppClient.Archives
{
    public class ArchiveRequest
    {
    }
}
