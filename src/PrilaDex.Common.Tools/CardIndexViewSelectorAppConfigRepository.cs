using System;
using System.Configuration;
using PrilaDex.Common.Interfaces.CardIndex;

namespace PrilaDex.Common.Tools
{
    /// <summary>
    /// How a card index is shown (single, switchable, tabular view), when the program's configuration
    /// file says it: the application setting "CardIndexViewVisibility.&lt;card index name&gt;" holding the
    /// name or number of the view. Such a setting comes before the company's.
    /// </summary>
    public class CardIndexViewSelectorAppConfigRepository
    {
        private const string KeyPrefix = "CardIndexViewVisibility.";

        /// <summary>The view the configuration sets for the card index; null when it sets none (or none known).</summary>
        public CardIndexViewVisibility? GetViewVisibility(string cardIndexName)
        {
            if (string.IsNullOrEmpty(cardIndexName))
            {
                return null;
            }

            string value = ConfigurationManager.AppSettings[KeyPrefix + cardIndexName];
            if (!string.IsNullOrWhiteSpace(value)
                && Enum.TryParse(value.Trim(), true, out CardIndexViewVisibility visibility)
                && Enum.IsDefined(typeof(CardIndexViewVisibility), visibility))
            {
                return visibility;
            }

            return null;
        }
    }
}
