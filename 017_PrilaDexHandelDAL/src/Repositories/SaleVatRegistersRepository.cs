/*
 * Reads sale VAT registers through a context created per call from the injected factory. GetAll
 * sorts by Code and materializes the list before the context is disposed.
 */
using PrilaDex.Handel.Core.Interfaces.Repositories.VatRegisters;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class SaleVatRegistersRepository : IVatRegistersRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        public SaleVatRegistersRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }
        public List<VatRegister> GetAll()
        {
            using (var context = tradeDbContextFactory.Create())
            {
                return context.SaleVatRegisters.OrderBy(x => x.Code).ToList();
            }
        }

        public VatRegister GetById(int id)
        {
            using (var context = tradeDbContextFactory.Create())
            {
                // FirstOrDefault yields null when no register has this id, so callers must check
                // the result.
                return context.SaleVatRegisters.Where(x => x.Id == id).FirstOrDefault();
            }
        }
    }
}
