/*
 * Reads a dictionary's elements by numeric id, shortcut string or Guid, and exposes an
 * ElementChanged event. Extended attributes are read unless the caller passes false.
 */
using System;
using System.Collections.Generic;

using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Events;

namespace PrilaDex.Common.Business.Interfaces.Dictionaries.Repositories
{
    public interface IDictionaryElementsRepository
    {
        IEnumerable<DictionaryElement> GetElements(int dictionaryId, bool readExtendedAttributes = true);

        IEnumerable<DictionaryElement> GetElements(string dictionaryShortcut, bool readExtendedAttributes = true);

        IEnumerable<DictionaryElement> GetElements(Guid dictionaryGuid, bool readExtendedAttributes = true);

        /// <summary>
        /// Subscribers receive ElementChangedEventArgs.
        /// </summary>
        event EventHandler<ElementChangedEventArgs> ElementChanged;
    }
}
