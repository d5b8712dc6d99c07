using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.SQL.DAL;

namespace PrilaDex.App.Interfaces.DTO
{
    /// <summary>
    /// What a card index command runs on: the objects it came from (the grid first, then the view and
    /// the control), the current item and the selection.
    /// </summary>
    public class CardIndexCommandParam
    {
        private List<object> sources = new List<object>();

        /// <summary>The objects the command came from, the grid first.</summary>
        public IList<object> Sources => sources;

        /// <summary>The first of the sources (the grid).</summary>
        public object Parent => sources.FirstOrDefault();

        public object CurrentItem { get; set; }

        public int? CurrentItemId { get; set; }

        public SelectionStatus SelectionStatus { get; set; }

        /// <summary>Something more that the command is given (a document type ...).</summary>
        public object ExtraObject { get; set; }

        public void SetSources(IEnumerable<object> newSources)
        {
            sources = newSources?.ToList() ?? new List<object>();
        }

        /// <summary>The first source that is a T; null when none is.</summary>
        public T GetInterface<T>() where T : class
        {
            return sources.OfType<T>().FirstOrDefault();
        }
    }
}
