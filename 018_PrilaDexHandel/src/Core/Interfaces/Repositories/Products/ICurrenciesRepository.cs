/*
 * Declares storage for currencies: lookup by id or shortcut, a full list, a WorkingContext-bound
 * IQueryable, saving and deleting by id.
 */
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Products
{
    public interface ICurrenciesRepository
    {
        Currency GetById(int id);
        Currency GetByShortcut(string shortcut);
        List<Currency> GetAll();
        IQueryable<Currency> GetIQueryable(WorkingContext ctx);
        void Save(Currency currency);
        void Delete(int id);
    }
}
