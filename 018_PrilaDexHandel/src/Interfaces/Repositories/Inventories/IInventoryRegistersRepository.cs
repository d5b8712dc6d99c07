/*
 * Reads inventory registers, either all of them as a list or one by id.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities.Inventories;

namespace PrilaDex.Handel.Interfaces.Repositories.Inventories
{
    public interface IInventoryRegistersRepository
    {
        IList<InventoryRegister> GetAll();

        InventoryRegister Get(int id);
    }
}
