namespace PrilaDex.App.Interfaces.Events
{
    /// <summary>
    /// Tells the tab that the filter of a grid is about to change, with the filter in use so far.
    /// </summary>
    public class BeforeFilterChangedEvent
    {
        public BeforeFilterChangedEvent(object sender, string filter)
        {
            Sender = sender;
            Filter = filter;
        }

        public object Sender { get; }

        public string Filter { get; }
    }
}
