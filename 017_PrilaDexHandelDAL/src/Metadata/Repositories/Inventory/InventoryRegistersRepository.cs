/*
 * Loads inventory register entities from the trade context, either one by id or all of them sorted
 * by Code. Each call creates and disposes its own context, so the returned entities are no longer
 * tracked by a live context.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities.Inventories;
using PrilaDex.Handel.Interfaces.Repositories.Inventories;

namespace PrilaDex.Handel.Dal.Metadata.Repositories.Inventory
{
    public class InventoryRegistersRepository : IInventoryRegistersRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public InventoryRegistersRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public InventoryRegister Get(int id)
        {
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                // Returns null when no register has the given id.
                return tradeDbContext.Set<InventoryRegister>().Where(x => x.Id == id).FirstOrDefault();
            }

        }

        public IList<InventoryRegister> GetAll()
        {
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                // ToList runs the ordered query before the context is disposed. Without it,
                // enumerating later would hit a disposed context.
                var register = tradeDbContext.Set<InventoryRegister>().OrderBy(v=>v.Code).ToList();

                return register;
            }
        }
    }
}
