/*
 * Declares storage for units of measure: lookup by id or shortcut, listing, saving and deleting by
 * id.
 */
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Collections.Generic;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Products
{
    public interface IUoMRepository
    {
        UnitOfMeasure GetById(int id);
        UnitOfMeasure GetByShortcut(string shortcut);
        List<UnitOfMeasure> GetAll();
        void Save(UnitOfMeasure unitOfMeasure);
        void Delete(int id);
    }
}
