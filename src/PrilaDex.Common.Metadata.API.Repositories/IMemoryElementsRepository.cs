using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Repositories
{
    /// <summary>Dictionaries kept in memory for one form (e.g. the products of a group correction).</summary>
    public interface IMemoryElementsRepository
    {
        void CreateOrUpdateDictionary(string dictionaryShortcut, IEnumerable<DictionaryElement> elements);

        void CreateOrUpdateTradeDictionary(string dictionaryShortcut, IEnumerable<TradeDictionaryElement> elements);
    }
}
