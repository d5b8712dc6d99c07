// Part of the common dictionaries (PrilaDex.Forte.Dictionaries.*) that no part of the first commit holds:
// the repository behind ICmnDictionaryRepository, reading SSCommon dictionary elements through FElements.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Forte.Dictionaries.Interfaces.Dto;
using PrilaDex.Forte.Dictionaries.Interfaces.Repositories;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex.Forte.Dictionaries.Repositories
{
    /// <summary>
    /// Reads a common dictionary's elements through FElements and maps each one into a
    /// CmnDictionaryElement.
    /// </summary>
    public class CmnDictionaryRepository : ICmnDictionaryRepository
    {
        public IEnumerable<CmnDictionaryElement> GetElements(Guid elementKindGuid, WorkingContext context)
        {
            // Each call reads the dictionary anew; nothing is cached between calls.
            return Read(elementKindGuid);
        }

        public IEnumerable<CmnDictionaryElement> GetInactiveElements(Guid elementKindGuid, WorkingContext context)
        {
            // Filters only after the full read, so asking for inactive elements costs the same
            // read as GetElements.
            return Read(elementKindGuid).Where(e => !e.IsActive);
        }

        /// <summary>
        /// One FElements read per call, enumerated at once by ToList.
        /// </summary>
        private static List<CmnDictionaryElement> Read(Guid elementKindGuid)
        {
            IResult result = FElements.GetElements(new CIdentifier(elementKindGuid), false, out DREnumerable<CElement> elements);
            // On error the first exception kept in the result is rethrown, or an
            // InvalidOperationException named after the result when none was kept, so an error
            // never yields a list.
            if (result.Error)
                throw result.Exceptions.FirstOrDefault() ?? new InvalidOperationException(result.Name);

            // Copies five fields one to one; ElementId becomes Id and Active becomes IsActive.
            return elements.Select(e => new CmnDictionaryElement
            {
                Id = e.ElementId,
                IsActive = e.Active,
                Shortcut = e.Shortcut,
                Name = e.Name,
                Description = e.Description
            }).ToList();
        }
    }
}
