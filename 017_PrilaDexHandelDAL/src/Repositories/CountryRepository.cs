/*
 * Exposes the countries dictionary held by ICmnDictionaryRepository as Country objects, for both
 * the trade and the FK ICountryRepository interfaces. Every method opens its own WorkingContext
 * and reads the dictionary's elements by its Guid. It maps each element's Id, IsActive, Name and
 * Shortcut, then disposes the context before returning.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Forte.Dictionaries.Interfaces.Repositories;
using PrilaDex.Handel.Core.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using FkCountries = PrilaDex.FK.Api.Interfaces.Repositories.Contractors;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class CountryRepository : ICountryRepository, FkCountries.ICountryRepository
    {
        private readonly ICmnDictionaryRepository cmnDictionaryRepository;

        public CountryRepository(ICmnDictionaryRepository cmnDictionaryRepository)
        {
            this.cmnDictionaryRepository = cmnDictionaryRepository;
        }

        public List<Country> GetAll()
        {
            using (WorkingContext ctx = new WorkingContext())
            {
                return cmnDictionaryRepository.GetElements(PrilaDex.Handel.Interfaces.Consts.ElementKinds.CountriesDictionaryGuid, ctx)
                    .Select(e => new Country { Id = e.Id, IsActive = e.IsActive, Name = e.Name, Shortcut = e.Shortcut })
                    .ToList();
            }
        }

        public List<Country> GetAll4Ist()
        {
            using (WorkingContext ctx = new WorkingContext())
            {
                // Extra Intrastat entries are read from the inactive elements of their own
                // dictionary, yet are returned as active, with Description used as the name.
                List<Country> extraCountries = cmnDictionaryRepository.GetInactiveElements(PrilaDex.Handel.Interfaces.Consts.ElementKinds.ExtraCountries4Intrastat, ctx)
                    .Select(e => new Country { Id = e.Id, IsActive = true, Name = e.Description, Shortcut = e.Shortcut })
                    .ToList();
                List<Country> countries = cmnDictionaryRepository.GetElements(PrilaDex.Handel.Interfaces.Consts.ElementKinds.CountriesDictionaryGuid, ctx)
                    .Select(e => new Country { Id = e.Id, IsActive = e.IsActive, Name = e.Name, Shortcut = e.Shortcut })
                    .ToList();
                // Extra entries come first, then the regular countries; the two lists are
                // concatenated without removing duplicates, so a shortcut present in both appears
                // twice.
                return extraCountries.Concat(countries).ToList();
            }
        }

        public Country GetByName(string name)
        {
            using (WorkingContext ctx = new WorkingContext())
            {
                // Returns the first country whose Name equals the argument, or null when none
                // matches; GetByShortcut and GetById follow the same pattern on Shortcut and Id.
                return cmnDictionaryRepository.GetElements(PrilaDex.Handel.Interfaces.Consts.ElementKinds.CountriesDictionaryGuid, ctx)
                    .Where(e => e.Name == name)
                    .Select(e => new Country { Id = e.Id, IsActive = e.IsActive, Name = e.Name, Shortcut = e.Shortcut })
                    .FirstOrDefault();
            }
        }

        /// <summary>The same country for the accounting parts (006's e-declarations): its name and code.</summary>
        PrilaDex.FK.Api.BusinessLayer.Entities.Country FkCountries.ICountryRepository.ReadByName(string name)
        {
            // Reuses GetByName and copies only Name and Shortcut, and a missing country stays
            // null. Because this is an explicit implementation, it is reachable only through the
            // FK interface.
            var country = GetByName(name);
            return country == null ? null : new PrilaDex.FK.Api.BusinessLayer.Entities.Country { Name = country.Name, Shortcut = country.Shortcut };
        }

        public Country GetByShortcut(string shortcut)
        {
            using (WorkingContext ctx = new WorkingContext())
            {
                // The shortcut must equal the argument exactly, and the first match is returned.
                return cmnDictionaryRepository.GetElements(PrilaDex.Handel.Interfaces.Consts.ElementKinds.CountriesDictionaryGuid, ctx)
                    .Where(e => e.Shortcut == shortcut)
                    .Select(e => new Country { Id = e.Id, IsActive = e.IsActive, Name = e.Name, Shortcut = e.Shortcut })
                    .FirstOrDefault();
            }
        }

        public Country GetById(int id)
        {
            using (WorkingContext ctx = new WorkingContext())
            {
                return cmnDictionaryRepository.GetElements(PrilaDex.Handel.Interfaces.Consts.ElementKinds.CountriesDictionaryGuid, ctx)
                    .Where(e => e.Id == id)
                    .Select(e => new Country { Id = e.Id, IsActive = e.IsActive, Name = e.Name, Shortcut = e.Shortcut })
                    .FirstOrDefault();
            }
        }
    }
}
