namespace PrilaDex.App.Interfaces.Lists
{
    /// <summary>
    /// A list that reads its rows again on request.
    /// </summary>
    public interface IListRefresh
    {
        void Refresh();
    }
}
