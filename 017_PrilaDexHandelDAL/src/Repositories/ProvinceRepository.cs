/*
 * Serves the province dictionary by reading the elements of a shared common dictionary, selected
 * by the provinces dictionary GUID, through the injected ICmnDictionaryRepository. Each element's
 * Id, IsActive, Name and Shortcut are copied into a new Province, and every call opens and
 * disposes its own WorkingContext.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Forte.Dictionaries.Interfaces.Dto;
using PrilaDex.Forte.Dictionaries.Interfaces.Repositories;
using PrilaDex.Handel.Core.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;

namespace PrilaDex.Handel.Dal.Repositories
{
    /// <summary>
    /// Implementacja repozytorium słownika Województw
    /// </summary>
    public class ProvinceRepository : IProvinceRepository
    {
        private readonly ICmnDictionaryRepository cmnDictionaryRepository;

        public ProvinceRepository(ICmnDictionaryRepository cmnDictionaryRepository)
        {
            this.cmnDictionaryRepository = cmnDictionaryRepository;
        }

        public List<Province> GetAll()
        {
            using (WorkingContext workingContext = new WorkingContext())
            {
                // ToList runs inside the using block, so the elements are read while the
                // WorkingContext is still open.
                return cmnDictionaryRepository
                    .GetElements(Handel.Interfaces.Consts.ElementKinds.ProvincesDictionaryGuid, workingContext)
                    .Select(e =>
                        new Province()
                        {
                            Id = e.Id,
                            IsActive = e.IsActive,
                            Name = e.Name,
                            Shortcut = e.Shortcut
                        }).ToList();
            }
        }

        public Province GetById(int ID)
        {
            using (WorkingContext workingContext = new WorkingContext())
            {
                // All elements of the dictionary are requested and then filtered by id in memory;
                // when no element matches, FirstOrDefault returns null.
                return cmnDictionaryRepository
                    .GetElements(Handel.Interfaces.Consts.ElementKinds.ProvincesDictionaryGuid, workingContext)
                    .Where(e => e.Id == ID)
                    .Select(e =>
                        new Province()
                        {
                            Id = e.Id,
                            IsActive = e.IsActive,
                            Name = e.Name,
                            Shortcut = e.Shortcut
                        }).FirstOrDefault();
            }
        }
    }
}
