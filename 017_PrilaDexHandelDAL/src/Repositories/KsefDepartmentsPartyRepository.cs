/*
 * Looks up KSeF department party rows by id, either one at a time or in batches, and each call
 * uses its own disposable context.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories.Sales;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class KSefDepartmentsPartyRepository : IKSefDepartmentsPartyRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public KSefDepartmentsPartyRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public KsefDepartmentParty GetKsefDepartment(int id)
        {
            using (var tradeDbContext = tradeDbContextFactory.Create())
                return tradeDbContext.KsefDepartmentParties.FirstOrDefault(x => x.Id == id);
        }

        public List<KsefDepartmentParty> GetKsefDepartments(IList<int> ids = null)
        {
            // A null or empty id list returns an empty list straight away, so no context is
            // created and no database round trip is made.
            if(ids == null || ids.Count == 0)
                return new List<KsefDepartmentParty>();

            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                // The ids.Contains call becomes an id filter in the query. Unknown ids are simply
                // absent, so the result can be shorter than the input.
                return tradeDbContext.KsefDepartmentParties.Where(x => ids.Contains(x.Id)).ToList();
            }
        }
    }
}
