using System.Collections.Generic;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// The tags that the items of a card index can carry, and setting the tag of an item.
    /// </summary>
    public interface ICardIndexTagProvider
    {
        IEnumerable<CardIndexTag> Tags { get; }

        /// <summary>Gives the item the tag of the name (no tag for an empty name).</summary>
        void SetTag(int itemId, string tagName);

        /// <summary>Whether the user may change tags now (the quick chooser does not open otherwise).</summary>
        bool IsTagChangeAllowed();
    }

    /// <summary>
    /// The tag provider of a card index of items of type T.
    /// </summary>
    public interface ICardIndexTagProvider<T> : ICardIndexTagProvider
    {
    }

    /// <summary>
    /// A tag of card index items: its name and description.
    /// </summary>
    public class CardIndexTag
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>An inactive tag stays on the items that carry it but is not offered for new ones.</summary>
        public bool IsActive { get; set; }
    }
}
