/*
 * Keeps in-memory dictionaries keyed by shortcut and serves them through the trade-dictionary
 * lookup interface. Filling a shortcut replaces its whole list and raises ElementChanged as a
 * Reset carrying no ids. Every lookup goes through Elements, which gives an empty list for a null
 * or unknown shortcut instead of throwing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Events;
using PrilaDex.Common.Metadata.API.Repositories;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories
{
    /// <summary>
    /// The dictionaries that a form's service fills in memory (the products of a group correction ...), kept
    /// by shortcut until they are filled again, and served to the forms beside the trade dictionaries
    /// (the Shell registers it among the trade dictionary repositories). Filling one reports it reset.
    /// </summary>
    public class MemoryElementsRepository : IMemoryElementsRepository, ITradeDictionaryElementsRepository
    {
        /// <summary>
        /// A concurrent map, so fills and lookups from different threads can share it. This class
        /// replaces each list whole and never edits one in place.
        /// </summary>
        private readonly ConcurrentDictionary<string, List<DictionaryElement>> dictionaries = new ConcurrentDictionary<string, List<DictionaryElement>>();

        public event EventHandler<TradeDictionaryElementChangedEventArgs> ElementChanged;

        public void CreateOrUpdateDictionary(string dictionaryShortcut, IEnumerable<DictionaryElement> elements)
        {
            // A null element set stores an empty list, so the shortcut still counts as serviced
            // afterwards.
            dictionaries[dictionaryShortcut] = (elements ?? Enumerable.Empty<DictionaryElement>()).ToList();
            // The Reset change type with an empty id list tells subscribers that the whole
            // dictionary changed, not particular elements.
            ElementChanged?.Invoke(this, new TradeDictionaryElementChangedEventArgs { ChangeType = DataChangeType.Reset, IdsList = new List<Identifier>(), DictionaryShortcut = dictionaryShortcut });
        }

        public void CreateOrUpdateTradeDictionary(string dictionaryShortcut, IEnumerable<TradeDictionaryElement> elements)
        {
            // Trade elements go through the same path and are stored as DictionaryElements.
            CreateOrUpdateDictionary(dictionaryShortcut, elements);
        }

        public bool IsDictionaryServiced(string dictShortcut)
        {
            // Serviced means filled at least once, even with no elements; a null shortcut is never
            // serviced.
            return dictShortcut != null && dictionaries.ContainsKey(dictShortcut);
        }

        public DictionaryElement GetElement(string dictionaryShortcut, int elementId)
        {
            return Elements(dictionaryShortcut).FirstOrDefault(e => e.Id == elementId);
        }

        /// <summary>
        /// filterId is ignored, and a null id gives null without searching.
        /// </summary>
        public DictionaryElement GetElement(string dictionaryShortcut, int? elementId, int filterId)
        {
            return elementId.HasValue ? GetElement(dictionaryShortcut, elementId.Value) : null;
        }

        /// <summary>
        /// Title matching is exact; the first element with that title wins.
        /// </summary>
        public DictionaryElement GetElement(string dictionaryShortcut, string elementTitle)
        {
            return Elements(dictionaryShortcut).FirstOrDefault(e => e.Title == elementTitle);
        }

        /// <summary>
        /// userId and the server filter parameters are ignored, so the whole stored list is
        /// returned.
        /// </summary>
        public IEnumerable<DictionaryElement> GetElements(string dictionaryShortcut, int? userId, Dictionary<string, object> serverFilterParams = null)
        {
            return Elements(dictionaryShortcut);
        }

        private List<DictionaryElement> Elements(string dictionaryShortcut)
        {
            return dictionaryShortcut != null && dictionaries.TryGetValue(dictionaryShortcut, out var elements) ? elements : new List<DictionaryElement>();
        }
    }
}
