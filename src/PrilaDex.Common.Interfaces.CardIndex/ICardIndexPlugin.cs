using PrilaDex.App.Interfaces.Navigation;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// A part plugged into a card index (a side bar ...) that knows the filter the card index is
    /// shown with.
    /// </summary>
    public interface ICardIndexPlugin
    {
        /// <summary>The filter in use (null: none).</summary>
        IFilter ActiveFilter { get; }
    }
}
