namespace PrilaDex.UI
{
    /// <summary>
    /// An element chosen in a list (double click, open), with the handler the list gave to refresh
    /// itself when the element is changed in the details opened for it.
    /// </summary>
    public class ListedEventArgs
    {
        public ListedEventArgs(IListedDetailedElement element, NotifyEventHandler<RefreshMode, IListedDetailedElement> refreshAction)
        {
            Element = element;
            RefreshAction = refreshAction;
        }

        public IListedDetailedElement Element { get; private set; }

        public NotifyEventHandler<RefreshMode, IListedDetailedElement> RefreshAction { get; private set; }
    }
}
