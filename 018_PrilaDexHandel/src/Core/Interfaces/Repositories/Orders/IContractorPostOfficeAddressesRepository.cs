/*
 * Declares read access to contractor post office addresses, either as plain lists or as a query
 * built for a WorkingContext.
 */
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Orders
{
    public interface IContractorPostOfficeAddressesRepository
    {
        List<ContractorPostOfficeAddresses> GetContractorPostOfficeAddresses();
        IQueryable<ContractorPostOfficeAddresses> GetQueryable(WorkingContext ctx);
        List<ContractorPostOfficeAddresses> GetAll();
        /// <summary>
        /// Returns a list rather than a single record for the given id.
        /// </summary>
        List<ContractorPostOfficeAddresses> GetById(int khid);
        bool DoesContractorHasMoreThanOneAddress(int contractorId);
    }
}
