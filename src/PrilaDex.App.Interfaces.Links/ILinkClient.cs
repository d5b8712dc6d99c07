namespace PrilaDex.App.Interfaces.Links
{
    public interface ILinkClient
    {
    }
}
