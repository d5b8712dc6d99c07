/*
 * Loads the tree elements under one root, mapping each one to Id, ParentId and its Code as Name.
 * It then builds full backslash paths. ParseCatalogLookups starts from the root element and keeps
 * sweeping the remaining elements. Each element whose parent is already placed gets the parent's
 * path plus its own name. Sweeps repeat until every element is placed.
 */
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class CatalogLookupRepository : ICatalogLookupRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public CatalogLookupRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public IEnumerable<CatalogLookup> GetCatalogLookupById(int rootId)
        {
            using (var ctx = this.tradeDbContextFactory.Create())
            {
                // Sorting by code happens before paths are built. The returned order follows the
                // order in which elements are placed, with the root first.
                var result = ctx.TreeElementsDTO
                    .Where(i => i.Root == rootId)
                    .Select(s => new CatalogLookup()
                    {
                        Id = s.Id,
                        ParentId = s.SuperId,
                        Name = s.Code
                    }).OrderBy(l => l.Name)
                    .ToList();

                // Called inside the using block, although the list is already materialized.
                return ParseCatalogLookups(result, rootId);
            }
        }

        /// <summary>
        /// Parsuje katalogi
        /// </summary>
        /// <param name="catalogLookups">Kolekcja katalogów do zparsowania</param>
        /// <param name="rootId">Id roota katalogu</param>
        /// <returns>Zparsowane wartości</returns>
        private IEnumerable<CatalogLookup> ParseCatalogLookups(IEnumerable<CatalogLookup> catalogLookups, int rootId)
        {
            var result = new List<CatalogLookup>();

            // Pierwszy element z danego roota jest jego rootem
            CatalogLookup root = catalogLookups.FirstOrDefault(x => x.Id == rootId);
            // The root object from the input list is changed in place. Every other element is
            // returned as a new object, so the input keeps their plain names.
            root.Name = "\\" + root.Name;
            result.Add(root);

            // Several sweeps may be needed because a child can come before its parent in the
            // sorted input. For example, root 10 "A", child 11 "B" and grandchild 12 "C" under 11
            // give "\A", "\A\B" and "\A\B\C".
            while (result.Count() < catalogLookups.Count())
            {
                foreach (CatalogLookup catalogLookup in catalogLookups.Where(x => x.Id != rootId))
                {
                    // Skips elements that an earlier sweep already placed.
                    if (!result.Any(x => x.Id == catalogLookup.Id))
                    {
                        // Szukanie kolejnych elementów tego samego root'a
                        CatalogLookup parentLookup = result.Where(x => x.Id == catalogLookup.ParentId).FirstOrDefault();
                        if (parentLookup != null)
                        {
                            var parsedLookup = new CatalogLookup
                            {
                                Id = catalogLookup.Id,
                                ParentId = catalogLookup.ParentId,
                                Name = parentLookup.Name + "\\" + catalogLookup.Name
                            };

                            result.Add(parsedLookup);
                        }

                        // Leaves the sweep as soon as every element is placed, and the while
                        // condition then ends the loop.
                        if (result.Count() == catalogLookups.Count())
                            break;
                    }
                }
            }

            return result;
        }
    }
}
