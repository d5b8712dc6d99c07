using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.App.Interfaces.DTO
{
    /// <summary>
    /// What a details view command runs on: the view model that holds the details (Parent) and the
    /// parts of the view it came from (the document, its current item, its selected items ...).
    /// </summary>
    public class DetailsViewCommandParam
    {
        private readonly List<object> sources;

        public DetailsViewCommandParam(object parent, IEnumerable<object> sources)
        {
            Parent = parent;
            this.sources = sources?.ToList() ?? new List<object>();
        }

        /// <summary>The view model that holds the details view.</summary>
        public object Parent { get; }

        public IList<object> Sources => sources;

        /// <summary>The first source that is a T, else the parent when it is one; null when none is.</summary>
        public T GetInterface<T>() where T : class
        {
            return sources.OfType<T>().FirstOrDefault() ?? Parent as T;
        }
    }
}
