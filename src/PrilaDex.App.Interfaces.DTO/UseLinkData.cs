using System.Collections.Generic;

namespace PrilaDex.App.Interfaces.DTO
{
    /// <summary>
    /// What a card index hands over a link to the view that asked for it: the current row, the
    /// selected rows (when the link takes a selection) and how many there are.
    /// </summary>
    public class UseLinkData
    {
        public UseLinkData(int id, int count)
            : this(id, null, count)
        {
        }

        public UseLinkData(int id, List<int> items, int count)
        {
            Id = id;
            Items = items ?? (id > 0 ? new List<int> { id } : new List<int>());
            Count = count;
        }

        /// <summary>The current row.</summary>
        public int Id { get; }

        /// <summary>The rows handed over.</summary>
        public List<int> Items { get; }

        public int Count { get; }

        /// <summary>True when no row is handed over.</summary>
        public bool Empty => Items.Count == 0;
    }
}
