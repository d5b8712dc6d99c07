/*
 * Fetches one row of the UserTeleContactWithNamesViews set by user id, using a context created
 * from the injected factory and disposed after the query.
 */
using System.Linq;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class UserTeleContactWithNamesRepository : IUserTeleContactWithNamesRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;

        public UserTeleContactWithNamesRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }

        public UserTeleContactWithNamesView GetById(int id)
        {
            using (var tradeDbContext = _tradeDbContextFactory.Create())
            {
                // Gives the first row with a matching UserId, or null when there is none.
                var user = tradeDbContext.UserTeleContactWithNamesViews.Where(u => u.UserId == id).FirstOrDefault();

                if (user != null)
                {
                    return user;
                }
            }
            return null;
        }
    }
}
