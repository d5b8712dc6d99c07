using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Symfonia.MF.Reports.Interface.IRepository.Base
{
    /// <summary>The rows of one table of the unit of work; changes are written by its Save.</summary>
    public interface IRepository<TEntity> where TEntity : class
    {
        /// <summary>The row of the key; null when there is none.</summary>
        TEntity Get(int id);

        /// <summary>The rows the filter takes (all without one), with the linked rows that <paramref name="include"/> adds.</summary>
        IEnumerable<TEntity> GetAll(Expression<Func<TEntity, bool>> filter = null, Func<IQueryable<TEntity>, IQueryable<TEntity>> include = null);

        void Update(TEntity entity);
    }
}
