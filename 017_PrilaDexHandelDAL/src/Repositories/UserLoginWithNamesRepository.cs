/*
 * Reads user login records from the UserLoginWithName set of a trade database context. Each call
 * creates a new context from the injected factory and disposes it. Lookups return the first match
 * or null.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class UserLoginWithNamesRepository : IUserLoginWithNamesRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public UserLoginWithNamesRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public UserLoginWithName GetById(int id)
        {
            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                // Gives the first row whose UserId equals id. The null check and the final return
                // null give the same result as returning it directly.
                var _model = tradeDbContext.UserLoginWithName.Where(x => x.UserId == id).FirstOrDefault();
                if (_model != null)
                {
                    return _model;
                }
            }
            return null;
        }

        public UserLoginWithName GetByLogin(string login)
        {
            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                var _model = tradeDbContext.UserLoginWithName.Where(x => x.LoginName == login).FirstOrDefault();

                if (_model != null)
                {
                    return _model;
                }
            }
            return null;
        }

        public List<UserLoginWithName> GetAll()
        {
            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                // ToList runs the query while the context is still open, before the using block
                // disposes it.
                return tradeDbContext.UserLoginWithName.ToList();
            }
        }
    }
}
