using System.Collections.Generic;
using System.Linq;
using PrilaDex.App.Interfaces.Navigation;

namespace PrilaDex.Common.Application.ViewModels.SideBars
{
    /// <summary>
    /// The saved filters of the card index of T rows, in their order (one instance per card index type).
    /// </summary>
    public class CardIndexFilters<T>
    {
        private List<IFilter> filters = new List<IFilter>();

        public IList<IFilter> Filters => filters.AsReadOnly();

        public void Add(IFilter filter)
        {
            filters.Add(filter);
        }

        /// <summary>Keeps the filters in the order given.</summary>
        public void SaveOrder(IList<IFilter> ordered)
        {
            filters = ordered.ToList();
        }
    }
}
