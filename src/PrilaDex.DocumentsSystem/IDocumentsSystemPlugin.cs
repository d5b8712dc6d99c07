namespace PrilaDex.DocumentsSystem
{
    public interface IDocumentsSystemPlugin
    {
    }
}
