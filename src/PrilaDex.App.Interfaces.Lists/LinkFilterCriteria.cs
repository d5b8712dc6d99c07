namespace PrilaDex.App.Interfaces.Lists
{
    public class LinkFilterCriteria
    {
    }
}
