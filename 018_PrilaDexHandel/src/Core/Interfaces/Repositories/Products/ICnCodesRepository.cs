/*
 * Declares lookup by id or shortcut, listing, saving and deleting by id of CnCode records.
 */
using PrilaDex.Handel.Core.Interfaces.DTO.Products;
using System.Collections.Generic;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Products
{
    public interface ICnCodesRepository
    {
        CnCode GetById(int id);
        CnCode GetByShortcut(string shortcut);
        List<CnCode> GetAll();
        void Save(CnCode code);
        void Delete(int id);
    }
}
