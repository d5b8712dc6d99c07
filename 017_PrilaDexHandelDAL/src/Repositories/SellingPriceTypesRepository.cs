/*
 * Serves selling price types from a list kept in memory by each instance, not from a database
 * context.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.BusinessLayer.Entities.Prices;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Interfaces.Navigators;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class SellingPriceTypesRepository : ISellingPriceTypesRepository, ISellingPriceTypesNavigator
    {
        /// <summary>
        /// There are four fixed types with ids 1 to 4. A, B and C are gross prices and D is net, so
        /// GetById(5) returns null.
        /// </summary>
        private List<SellingPriceType> types = new List<SellingPriceType>()
        {
            new SellingPriceType(){ Id = 1, Name = "Cena A", Kind = PriceKind.Gross },
            new SellingPriceType(){ Id = 2, Name = "Cena B", Kind = PriceKind.Gross },
            new SellingPriceType(){ Id = 3, Name = "Cena C", Kind = PriceKind.Gross },
            new SellingPriceType(){ Id = 4, Name = "Cena D", Kind = PriceKind.Net }
        };
        public SellingPriceType GetById(int id)
        {
            return types.Where(t => t.Id == id).FirstOrDefault();
        }

        public List<SellingPriceType> GetAll()
        {
            // Returns the instance's own list, not a copy, so a caller that adds or removes items
            // changes what later calls on this instance return.
            return types;
        }

        public void Save(SellingPriceType code)
        {
        }

        public void Delete(int id)
        {
        }

        public IEnumerable<SellingPriceType> GetActiveSellingPriceTypes()
        {
            // Returns the same list as GetAll, with no filtering.
            return types;
        }
    }
}
