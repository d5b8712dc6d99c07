using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// The operations of the context menu of a card index button.
    /// </summary>
    public class CardIndexContextMenu
    {
        public IList<CardIndexMenuOperation> MenuOperations { get; } = new List<CardIndexMenuOperation>();

        /// <summary>The operations in their order.</summary>
        public List<CardIndexMenuOperation> GetMenuItems()
        {
            return MenuOperations.OrderBy(o => o.Order).ToList();
        }
    }
}
