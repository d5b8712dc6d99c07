/*
 * Resolves dictionaries by shortcut, Guid or Identifier and exposes a DictionaryChanged event. A
 * lookup by shortcut yields an Identifier, which GetDictionaryById accepts, while a lookup by Guid
 * yields a plain int.
 */
using System;

using PrilaDex.Common.Business.Interfaces.Common;
using PrilaDex.Common.Business.Interfaces.Dictionaries.DTO;

namespace PrilaDex.Common.Business.Interfaces.Dictionaries.Repositories
{
    public interface IDictionaryRepository
    {
        Identifier GetDictionaryIdByShortcut(string dictionaryShortcut);

        int GetDictionaryIdByGuid(Guid dictionaryGuid);

        Dictionary GetDictionaryByShortcut(string dictionaryShortcut);

        Dictionary GetDictionaryById(Identifier id);

        event EventHandler<DictionaryChangedEventArgs> DictionaryChanged;
    }
}
