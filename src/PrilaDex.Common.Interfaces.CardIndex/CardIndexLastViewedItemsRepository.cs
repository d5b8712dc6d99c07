// The program's store of the items viewed last in the card indexes (ICardIndexLastViewedItemsRepository),
// which no part of the first commit holds; written from its callers (013's card index filter "Ostatnio
// przeglądane", 001's BusinessEntityViewer, 003's offers): kept in the logged-on user's settings
// (ISettingsRepository), one setting a card index holding its ids, the newest first.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    public class CardIndexLastViewedItemsRepository : ICardIndexLastViewedItemsRepository
    {
        private const string KeyPrefix = "CardIndexLastViewedItems.";
        private const int MaxItems = 20;
        private static readonly object sync = new object();
        private readonly ISettingsRepository settingsRepository;

        public CardIndexLastViewedItemsRepository(ISettingsRepository settingsRepository)
        {
            this.settingsRepository = settingsRepository;
        }

        public bool HasLastViewedItems() => true;

        /// <summary>Puts the item first in the card index's list, which keeps the last MaxItems.</summary>
        public Task SaveLastViewedItemsAsync(string cardIndexName, int itemId)
        {
            return Task.Run(() =>
            {
                lock (sync)
                {
                    var ids = GetLastViewedItems(cardIndexName);
                    ids.Remove(itemId);
                    ids.Insert(0, itemId);
                    settingsRepository.SaveSettings(KeyPrefix + cardIndexName,
                        string.Join(",", ids.Take(MaxItems).Select(id => id.ToString(CultureInfo.InvariantCulture))));
                }
            });
        }

        public IList<int> GetLastViewedItems(string cardIndexName)
        {
            settingsRepository.ReadSettings(KeyPrefix + cardIndexName, out var value);
            return (value ?? string.Empty).Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(id => int.Parse(id, CultureInfo.InvariantCulture)).ToList();
        }
    }
}
