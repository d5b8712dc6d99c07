using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>Reads and writes rows of one FK table mapped to T.</summary>
    public interface IGenericRepository<T> where T : class
    {
        List<T> Read(Expression<Func<T, bool>> filter = null, Func<IQueryable<T>, IOrderedQueryable<T>> orderBy = null);
        T ReadByPK(params object[] keyValues);
        void Create(IList<T> entities);
        void Update(IList<T> entities);
    }
}
