/*
 * Looks up common dictionaries through FDicts by shortcut, Guid or identifier, checking each
 * lookup result with CResult.Verify before the dictionary is read. The Dictionary objects returned
 * carry no data and only mark that a dictionary was found.
 */
using System;
using PrilaDex.Common.Business.Interfaces.Common;
using PrilaDex.Common.Business.Interfaces.Dictionaries.DTO;
using PrilaDex.Common.Business.Interfaces.Dictionaries.Repositories;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex.Common.Business.Infrastructure.Dictionaries.Repositories
{
    /// <summary>
    /// The common dictionaries (SSCommon element kinds, read through FDicts): a dictionary that is
    /// not defined gives null (id 0 by Guid).
    /// </summary>
    public class DictionaryRepository : IDictionaryRepository
    {
        public event EventHandler<DictionaryChangedEventArgs> DictionaryChanged;

        public Identifier GetDictionaryIdByShortcut(string dictionaryShortcut)
        {
            CResult.Verify(FDicts.GetDictByShortcut(dictionaryShortcut, out IDict dict));
            // Null when the shortcut names no dictionary; otherwise both the int and Guid parts of
            // its id.
            return dict == null ? null : new Identifier(dict.Id.IntId, dict.Id.GuidId);
        }

        public int GetDictionaryIdByGuid(Guid dictionaryGuid)
        {
            CResult.Verify(FDicts.GetDictByGuid(dictionaryGuid, out IDict dict));
            // Gives 0 rather than null when the Guid names no dictionary.
            return dict?.Id.IntId ?? 0;
        }

        /// <summary>
        /// Runs the shortcut lookup once and maps its null to null.
        /// </summary>
        public Dictionary GetDictionaryByShortcut(string dictionaryShortcut)
            => GetDictionaryIdByShortcut(dictionaryShortcut) == null ? null : new Dictionary();

        public Dictionary GetDictionaryById(Identifier id)
        {
            // Both the int and the Guid of the identifier go into the lookup; a missing dictionary
            // gives null.
            CResult.Verify(FDicts.GetDict(new CIdentifier(id.Id, id.Guid), out IDict dict));
            return dict == null ? null : new Dictionary();
        }
    }
}
