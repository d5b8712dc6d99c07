/*
 * Declares lookup by id or shortcut, listing, saving and deleting by id of PKWiUCode records.
 */
using PrilaDex.Handel.Core.Interfaces.DTO.Products;
using System.Collections.Generic;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Products
{
    public interface IPKWiUCodesRepository
    {
        PKWiUCode GetById(int id);
        PKWiUCode GetByShortcut(string shortcut);
        List<PKWiUCode> GetAll();
        void Save(PKWiUCode code);
        void Delete(int id);
    }
}
