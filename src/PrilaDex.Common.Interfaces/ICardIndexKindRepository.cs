using System.Collections.Generic;
using PrilaDex.App.Interfaces.Lists;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The kinds of the items of a card index (of type T), and giving items a kind.
    /// </summary>
    public interface ICardIndexKindRepository<T>
    {
        List<T> GetAll();

        T GetById(int id);

        void Delete(int id);

        /// <summary>Gives the items of the ids the kind.</summary>
        void SetKinds(IEnumerable<int> CardItemIds, int kindId);

        /// <summary>Gives the items that the query selects the kind.</summary>
        void SetKinds(ICardIndexQueryFilter query, int kindId);
    }
}
