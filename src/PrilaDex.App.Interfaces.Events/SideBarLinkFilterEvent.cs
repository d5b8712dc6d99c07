using PrilaDex.App.Interfaces.Lists;

namespace PrilaDex.App.Interfaces.Events
{
    /// <summary>
    /// Hands the filter that a link opened a card index with to the side bar of its tab; without
    /// a filter it clears the link filter there.
    /// </summary>
    public class SideBarLinkFilterEvent
    {
        public SideBarLinkFilterEvent(object sender, LinkFilterCriteria filterCriteria = null)
        {
            Sender = sender;
            FilterCriteria = filterCriteria;
        }

        public object Sender { get; }

        public LinkFilterCriteria FilterCriteria { get; }
    }
}
