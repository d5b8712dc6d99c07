/*
 * Declares access to the trade dictionaries, which are named by their shortcut. A caller can ask
 * whether a shortcut is served, look up one element by id, by id with a filter or by title, list
 * elements, and subscribe to element changes.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Events;

namespace PrilaDex.Common.Metadata.API.Repositories
{
    /// <summary>Reads the trade dictionaries it serves and reports changes of their elements.</summary>
    public interface ITradeDictionaryElementsRepository
    {
        event EventHandler<TradeDictionaryElementChangedEventArgs> ElementChanged;

        bool IsDictionaryServiced(string dictShortcut);

        DictionaryElement GetElement(string dictionaryShortcut, int elementId);

        /// <summary>
        /// Unlike the overload above, the element id may be null here, and a filter id is always
        /// given.
        /// </summary>
        DictionaryElement GetElement(string dictionaryShortcut, int? elementId, int filterId);

        DictionaryElement GetElement(string dictionaryShortcut, string elementTitle);

        IEnumerable<DictionaryElement> GetElements(string dictionaryShortcut, int? userId, Dictionary<string, object> serverFilterParams = null);
    }
}
