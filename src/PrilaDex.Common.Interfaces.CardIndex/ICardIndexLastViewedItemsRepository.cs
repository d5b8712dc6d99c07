using System.Collections.Generic;
using System.Threading.Tasks;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// The items of the card indexes that the user viewed last.
    /// </summary>
    public interface ICardIndexLastViewedItemsRepository
    {
        bool HasLastViewedItems();

        Task SaveLastViewedItemsAsync(string cardIndexName, int itemId);

        /// <summary>The ids of the items of the card index that the user viewed last.</summary>
        IList<int> GetLastViewedItems(string cardIndexName);
    }
}
