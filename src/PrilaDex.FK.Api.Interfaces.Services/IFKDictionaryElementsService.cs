using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.ApplicationLayer.Services;

namespace PrilaDex.FK.Api.Interfaces.Services
{
    /// <summary>Elements of the FK dictionaries served to metadata lookups, and their change notice.</summary>
    public interface IFKDictionaryElementsService
    {
        event EventHandler<FKDictionaryElementChangedEventArgs> ElementChanged;
        IEnumerable<DictionaryElement> GetElements(string dictionaryShortcut);
    }
}
