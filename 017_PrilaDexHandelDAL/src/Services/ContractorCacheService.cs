/*
 * Caches contractors read from the contractor repository in two dictionaries, one keyed by id and
 * one by shortcut. A lookup that misses loads the contractor and fills both dictionaries. Entries
 * are evicted when a BAS update for "KH" or the contractors repository reports changed ids. The
 * whole cache is cleared when the user logs off.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Services.Contractors;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Symfonia.Common.Defs;
using Contractor = PrilaDex.Handel.BusinessLayer.Entities.Contractor;

namespace PrilaDex.Handel.Dal.Services
{
    public class ContractorCacheService : IContractorCacheService
    {
        private readonly IContractorRepository _contractorRepository;
        private readonly IContractorsRepository _contractorsRepository;
        private readonly IBasUpdateSubscription _basUpdate;
        private readonly ILoginService _loginService;

        /// <summary>
        /// Both maps point at the same Contractor objects, and entries are added to and removed
        /// from both together.
        /// </summary>
        private readonly Dictionary<int, Contractor> _contractorsById;
        private readonly Dictionary<string, Contractor> _contractorsByShortcut;

        public ContractorCacheService(IContractorRepository contractorRepository, IBasUpdateSubscription basUpdate,
            ILoginService loginService, IContractorsRepository contractorsRepository)
        {
            _contractorRepository = contractorRepository;
            _basUpdate = basUpdate;
            _loginService = loginService;
            _loginService.UserLoggedOff += LoginService_UserLoggedOff;
            _contractorsById = new Dictionary<int, Contractor>();
            _contractorsByShortcut = new Dictionary<string, Contractor>();
            _contractorsRepository = contractorsRepository;

            // Two change sources feed the cache: BAS updates filtered to "KH" and the repository's
            // own event. Both end in RemoveContractorFromCache.
            _basUpdate.Subscribe(BasUpdate_ContractorDataChanged, "KH");
            _contractorsRepository.ContractorDataChanged += ContractorsRepository_ContractorDataChanged;
        }

        private void LoginService_UserLoggedOff(object sender, EventArgs e)
        {
            _contractorsById.Clear();
            _contractorsByShortcut.Clear();
        }

        private void ContractorsRepository_ContractorDataChanged(ContractorChangedEventArgs args)
        {
            // An empty cache has nothing to evict, so the notification is ignored.
            if (_contractorsById.Count == 0)
                return;

            if (!args.ContractorsIds.Any())
                return;

            foreach (var id in args.ContractorsIds)
            {
                RemoveContractorFromCache(id);
            }
        }

        private void BasUpdate_ContractorDataChanged(BasUpdateInfoEx ex)
        {
            if (_contractorsById.Count == 0)
                return;

            // A notification either carries a list of ids or names a single RecordId.
            if (ex.ListID != null)
            {
                foreach (var id in ex.ListID)
                {
                    RemoveContractorFromCache(id.IntId);
                }
            }
            else
            {
                RemoveContractorFromCache(ex.RecordId);
            }
        }

        private void RemoveContractorFromCache(int id)
        {
            // The shortcut key is taken from the cached entity, so the old shortcut is dropped
            // even if the contractor's shortcut has since changed.
            if (_contractorsById.TryGetValue(id, out var entity))
            {
                _contractorsById.Remove(id);
                _contractorsByShortcut.Remove(entity.Shortcut);
            }
        }

        public Contractor GetContractor(int id)
        {
            if (_contractorsById.TryGetValue(id, out var entity))
                return entity;

            // A null result is not cached, so repeated lookups of a missing id reach the
            // repository each time.
            entity = _contractorRepository.GetContractor(id);

            if (entity != null)
            {
                _contractorsById[entity.Id] = entity;
                _contractorsByShortcut[entity.Shortcut] = entity;
            }

            return entity;
        }

        public Contractor GetContractorByShortcut(string shortcut)
        {
			// A Dictionary lookup with a null key throws, so a null shortcut is answered directly.
			if (shortcut == null)
				return null;

            // Uses the default string comparer, so shortcut matching is case-sensitive.
            if (_contractorsByShortcut.TryGetValue(shortcut, out var entity))
                return entity;

            entity = _contractorRepository.GetContractorByShortcut(shortcut);

            if (entity != null)
            {
                _contractorsById[entity.Id] = entity;
                _contractorsByShortcut[entity.Shortcut] = entity;
            }

            return entity;
        }
	}
}
