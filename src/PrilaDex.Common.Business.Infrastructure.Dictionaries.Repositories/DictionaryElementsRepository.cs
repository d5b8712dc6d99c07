/*
 * Reads the elements of a common dictionary by int id, shortcut or Guid and turns them into
 * DictionaryElement lists. Each GetElements overload looks the dictionary up through FDicts and
 * passes the lookup result and the dictionary to Read. Read checks the result, registers the
 * dictionary through Watch, then reads and maps its elements. The watched set is shared by all
 * calls and keeps a single change handler per dictionary Guid. OnElementChanged turns each
 * struct-tree change into this repository's ElementChanged event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Business.Interfaces.Dictionaries.Repositories;
using PrilaDex.Common.Metadata.API.DTO;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;
using ChangeType = PrilaDex.Common.Metadata.API.Events.DataChangeType;
using ElementChangedEventArgs = PrilaDex.Common.Metadata.API.Events.ElementChangedEventArgs;
using Identifier = PrilaDex.Common.Metadata.API.Events.Identifier;
using StructElementChangedEventArgs = Symfonia.Common.StructTree.Struct.ElementChangedEventArgs;

namespace PrilaDex.Common.Business.Infrastructure.Dictionaries.Repositories
{
    /// <summary>
    /// The elements of the common dictionaries (SSCommon element kinds and their elements, read
    /// through FDicts and FElements), active and inactive, with the elements' extended attributes
    /// when asked. A dictionary that is not defined has no elements. Changes of the elements of a
    /// dictionary once read are raised as ElementChanged with the dictionary's id.
    /// </summary>
    public class DictionaryElementsRepository : IDictionaryElementsRepository
    {
        /// <summary>
        /// Guids of the dictionaries that already have a change handler; every access goes through
        /// a lock on this set.
        /// </summary>
        private readonly HashSet<Guid> watchedDictionaries = new HashSet<Guid>();

        public event EventHandler<ElementChangedEventArgs> ElementChanged;

        public IEnumerable<DictionaryElement> GetElements(int dictionaryId, bool readExtendedAttributes = true)
            => Read(FDicts.GetDict(new CIdentifier(dictionaryId), out IDict dict), dict, readExtendedAttributes);

        public IEnumerable<DictionaryElement> GetElements(string dictionaryShortcut, bool readExtendedAttributes = true)
            => Read(FDicts.GetDictByShortcut(dictionaryShortcut, out IDict dict), dict, readExtendedAttributes);

        public IEnumerable<DictionaryElement> GetElements(Guid dictionaryGuid, bool readExtendedAttributes = true)
            => Read(FDicts.GetDictByGuid(dictionaryGuid, out IDict dict), dict, readExtendedAttributes);

        /// <summary>
        /// The lookup result is verified before dict is touched; an undefined dictionary gives an
        /// empty list and registers no handler.
        /// </summary>
        private IEnumerable<DictionaryElement> Read(IResult found, IDict dict, bool readExtendedAttributes)
        {
            CResult.Verify(found);
            if (dict == null)
                return new List<DictionaryElement>();

            Watch(dict.Id);
            // readExtendedAttributes is passed straight through, so with false the elements'
            // ExtendedAttributes come back as FElements gives them without reading.
            CResult.Verify(FElements.GetElements(out DREnumerable<CElement> elements, dict.Id, null, null, null, 0, readExtendedAttributes, true));
            // ToList builds the list at once, so callers get a fixed snapshot rather than a query
            // over elements.
            return elements.Select(e => new DictionaryElement
            {
                Id = e.ElementId,
                Guid = e.Guid,
                Shortcut = e.Shortcut,
                Title = e.Title,
                Description = e.Description,
                IsActive = e.Active,
                Position = e.Position,
                ExtendedAttributes = e.ExtendedAttributes
            }).ToList();
        }

        private void Watch(IIdentifier dictionaryId)
        {
            // Add returns false for a Guid already present, so only the first read of a dictionary
            // registers; the lock stops two concurrent first reads from both registering.
            lock (watchedDictionaries)
                if (!watchedDictionaries.Add(dictionaryId.GuidId))
                    return;
            // The handler keeps the id object of that first read, so every later event carries its
            // int and Guid parts.
            FElements.RegisterForElementChanged(dictionaryId.GuidId, (sender, e) => OnElementChanged(dictionaryId, e));
        }

        private IResult OnElementChanged(IIdentifier dictionaryId, StructElementChangedEventArgs e)
        {
            // Raised only when someone has subscribed, with one changed element per event; for
            // example Insert becomes Add, Delete stays Delete, and any other change type becomes
            // Update.
            ElementChanged?.Invoke(this, new ElementChangedEventArgs
            {
                DictionaryId = new Identifier(dictionaryId.IntId, dictionaryId.GuidId),
                IdsList = new List<Identifier> { new Identifier(e.Element.ElementId, e.Element.Guid) },
                ChangeType = e.ChangeType == DataChangeType.Delete ? ChangeType.Delete : e.ChangeType == DataChangeType.Insert ? ChangeType.Add : ChangeType.Update
            });
            return new CResult("DictionaryElementsRepository.ElementChanged");
        }
    }
}
