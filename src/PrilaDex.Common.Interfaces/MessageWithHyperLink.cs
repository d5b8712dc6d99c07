namespace PrilaDex.Common.Interfaces
{
    public class MessageWithHyperLink
    {
    }
}
