using System.Collections.Generic;

namespace PrilaDex.App.Interfaces.DTO
{
    /// <summary>
    /// What a card index hands over a link to the view that asked for it: the current row, the
    /// selected rows (when the link takes a selection) and the amount typed in its push-link counter.
    /// </summary>
    public class UseLinkData
    {
        public UseLinkData(int id, decimal amount)
            : this(id, null, amount)
        {
        }

        public UseLinkData(int id, List<int> items, decimal amount)
        {
            Id = id;
            Items = items ?? (id > 0 ? new List<int> { id } : new List<int>());
            Amount = amount;
            Mode = items == null ? UseLinkMode.Single : UseLinkMode.Multi;
        }

        /// <summary>The current row.</summary>
        public int Id { get; }

        /// <summary>The rows handed over.</summary>
        public IList<int> Items { get; }

        public decimal Amount { get; }

        public UseLinkMode Mode { get; }

        /// <summary>What a form serving the link returns besides rows (the edited data as XML).</summary>
        public string CustomData { get; set; }

        /// <summary>True when no row is handed over.</summary>
        public bool Empty => Items.Count == 0;
    }
}
