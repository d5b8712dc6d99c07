namespace PrilaDex.App.Interfaces.Events
{
    /// <summary>
    /// Tells the tab that a grid is about to read its rows again, with the filter it reads them by.
    /// </summary>
    public class BeforeRefreshDataSourceEvent
    {
        public BeforeRefreshDataSourceEvent(object sender, string filter)
        {
            Sender = sender;
            Filter = filter;
        }

        public object Sender { get; }

        public string Filter { get; }
    }
}
