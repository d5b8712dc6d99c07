/*
 * Routes dictionary requests across the injected repositories. For picks the first repository
 * whose IsDictionaryServiced accepts the shortcut, and each call is forwarded to that repository.
 * The order given at construction therefore decides who answers when several repositories serve
 * the same shortcut.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Services
{
    /// <summary>Answers each request from the first repository that serves the dictionary; an unserved dictionary has no elements.</summary>
    public class TradeDictionaryElementsService : ITradeDictionaryElementsService
    {
        private readonly List<ITradeDictionaryElementsRepository> repositories;

        public TradeDictionaryElementsService(IEnumerable<ITradeDictionaryElementsRepository> repositories)
        {
            // Materialized once, so the repository order is fixed; a null sequence gives no
            // repositories.
            this.repositories = (repositories ?? Enumerable.Empty<ITradeDictionaryElementsRepository>()).ToList();
        }

        public bool IsDictionaryServiced(string dictionaryShortcut)
        {
            return For(dictionaryShortcut) != null;
        }

        public DictionaryElement GetElement(string dictionaryShortcut, int elementId)
        {
            // An unserved shortcut gives a null element instead of an exception.
            return For(dictionaryShortcut)?.GetElement(dictionaryShortcut, elementId);
        }

        public DictionaryElement GetElement(string dictionaryShortcut, int? elementId, int filterId)
        {
            return For(dictionaryShortcut)?.GetElement(dictionaryShortcut, elementId, filterId);
        }

        public DictionaryElement GetElement(string dictionaryShortcut, string elementTitle)
        {
            return For(dictionaryShortcut)?.GetElement(dictionaryShortcut, elementTitle);
        }

        public IEnumerable<DictionaryElement> GetElements(string dictionaryShortcut, int? userId = null, Dictionary<string, object> serverFilterParams = null)
        {
            // An unserved shortcut, or a repository that returns null, gives an empty sequence.
            return For(dictionaryShortcut)?.GetElements(dictionaryShortcut, userId, serverFilterParams) ?? Enumerable.Empty<DictionaryElement>();
        }

        private ITradeDictionaryElementsRepository For(string dictionaryShortcut)
        {
            // The repositories are asked again on every call, so a dictionary filled later, such
            // as one in MemoryElementsRepository, becomes served with no re-registration.
            return repositories.FirstOrDefault(r => r.IsDictionaryServiced(dictionaryShortcut));
        }
    }
}
