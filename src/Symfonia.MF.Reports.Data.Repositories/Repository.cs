/*
 * Generic access to one entity's table through a context that the caller passes in and saves. The
 * repository never saves or disposes it, so repositories on one context share its change tracking.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Symfonia.MF.Reports.Interface.IRepository.Base;

namespace Symfonia.MF.Reports.Data.Repositories
{
    /// <summary>The rows of one table of a context.</summary>
    public class Repository<TEntity> : IRepository<TEntity> where TEntity : class
    {
        protected readonly System.Data.Entity.DbContext Context;

        protected readonly DbSet<TEntity> Set;

        public Repository(System.Data.Entity.DbContext context)
        {
            Context = context;
            Set = context.Set<TEntity>();
        }

        /// <summary>
        /// Find checks the context's tracked entities before querying and gives null when no row
        /// has the key.
        /// </summary>
        public TEntity Get(int id) => Set.Find(id);

        public IEnumerable<TEntity> GetAll(Expression<Func<TEntity, bool>> filter = null, Func<IQueryable<TEntity>, IQueryable<TEntity>> include = null)
        {
            IQueryable<TEntity> query = Set;
            // include is applied before filter, and ToList runs the query once, here.
            if (include != null)
                query = include(query);
            if (filter != null)
                query = query.Where(filter);
            return query.ToList();
        }

        public void Update(TEntity entity)
        {
            // Attach tracks a detached entity as unchanged; marking it Modified makes the next
            // save write all its columns.
            Set.Attach(entity);
            Context.Entry(entity).State = EntityState.Modified;
        }
    }
}
