/*
 * Holds one row of the visibility table: an index number and its view type.
 */
using PrilaDex.Common.Interfaces.CardIndex;

namespace PrilaDex.Handel.Dal.Repositories {
    public class CardIndexVisibility {
        public int CardIndex { get; set; }
        public CardIndexViewVisibility VisibilityType { get; set; }
    }
}
