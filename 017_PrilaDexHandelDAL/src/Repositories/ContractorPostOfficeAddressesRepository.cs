/*
 * Reads contractor post-office address rows from the trade database. Most methods open a context
 * from the factory, load the rows with ToList and dispose the context before returning.
 * GetQueryable instead returns a deferred query bound to a TradeDbContext obtained through the
 * caller's WorkingContext.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class ContractorPostOfficeAddressesRepository : IContractorPostOfficeAddressesRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public ContractorPostOfficeAddressesRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public List<ContractorPostOfficeAddresses> GetContractorPostOfficeAddresses()
        {
            using (ITradeDbContext tradeDbContext = tradeDbContextFactory.Create())
            {
                return tradeDbContext.ContractorsPostOfficeAddresses.ToList();
            }
        }

        /// <summary>
        /// The context comes from ctx.Resolve, with the lambda supplying a new TradeDbContext when
        /// one is needed. Nothing is disposed here, so the query depends on that context still
        /// being open when it is enumerated.
        /// </summary>
        public IQueryable<ContractorPostOfficeAddresses> GetQueryable(WorkingContext ctx)
        {
            return ctx.Resolve<TradeDbContext>(() => new TradeDbContext()).ContractorsPostOfficeAddresses.AsQueryable();
        }

        public List<ContractorPostOfficeAddresses> GetAll()
        {
            List<ContractorPostOfficeAddresses> toReturn = new List<ContractorPostOfficeAddresses>();
            using (ITradeDbContext context = this.tradeDbContextFactory.Create())
            {
                toReturn = context.ContractorsPostOfficeAddresses.ToList();
            }
            return toReturn;
        }

        /// <summary>
        /// Returns every address whose Khid equals the argument, so the list may hold several rows
        /// or none.
        /// </summary>
        public List<ContractorPostOfficeAddresses> GetById(int khid)
        {
            List<ContractorPostOfficeAddresses> toReturn = new List<ContractorPostOfficeAddresses>();
            using (ITradeDbContext context = this.tradeDbContextFactory.Create())
            {
                toReturn = context.ContractorsPostOfficeAddresses.Where(dt => dt.Khid == khid).ToList();
            }
            return toReturn;
        }

        /// <summary>
        /// Counts the contractor's rows in the database and answers true only for two or more. One
        /// address or none gives false.
        /// </summary>
        public bool DoesContractorHasMoreThanOneAddress(int contractorId)
        {
            using (ITradeDbContext context = this.tradeDbContextFactory.Create())
            {
                return context.ContractorsPostOfficeAddresses.Count(a => a.Khid == contractorId) > 1;
            }
        }
    }
}
