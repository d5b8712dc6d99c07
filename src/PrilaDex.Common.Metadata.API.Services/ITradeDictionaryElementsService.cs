using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>Gives the elements of the trade dictionaries by dictionary shortcut.</summary>
    public interface ITradeDictionaryElementsService
    {
        /// <summary>True when a trade dictionary of this shortcut is served (other dictionaries are the common ones).</summary>
        bool IsDictionaryServiced(string dictionaryShortcut);

        DictionaryElement GetElement(string dictionaryShortcut, int elementId);

        DictionaryElement GetElement(string dictionaryShortcut, int? elementId, int filterId);

        DictionaryElement GetElement(string dictionaryShortcut, string elementTitle);

        IEnumerable<DictionaryElement> GetElements(string dictionaryShortcut, int? userId = null, Dictionary<string, object> serverFilterParams = null);
    }
}
