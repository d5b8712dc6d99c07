namespace PrilaDex.Puchatek.AppClient
{
    public class DocumentMetadata
    {
    }
}
