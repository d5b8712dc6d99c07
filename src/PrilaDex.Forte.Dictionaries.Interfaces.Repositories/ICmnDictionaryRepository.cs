// Part of the common dictionaries contract (PrilaDex.Forte.Dictionaries.*) that no part of the first commit
// holds; written from the trade repositories that read countries and provinces through it.
using System;
using System.Collections.Generic;
using PrilaDex.Common.Application;
using PrilaDex.Forte.Dictionaries.Interfaces.Dto;

namespace PrilaDex.Forte.Dictionaries.Interfaces.Repositories
{
    /// <summary>Reads the elements of a common dictionary, given the guid of its element kind.</summary>
    public interface ICmnDictionaryRepository
    {
        /// <summary>All elements of the dictionary, active or not.</summary>
        IEnumerable<CmnDictionaryElement> GetElements(Guid elementKindGuid, WorkingContext context);

        /// <summary>Only the inactive elements of the dictionary.</summary>
        IEnumerable<CmnDictionaryElement> GetInactiveElements(Guid elementKindGuid, WorkingContext context);
    }
}
