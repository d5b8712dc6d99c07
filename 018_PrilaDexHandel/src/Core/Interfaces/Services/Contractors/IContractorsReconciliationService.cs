/*
 * Declares one operation that takes a contractor and an automaticOnly flag and returns a
 * contractor.
 */
using PrilaDex.Handel.BusinessLayer.Entities;


namespace PrilaDex.Handel.Core.Interfaces.Services.Contractors
{
    public interface IContractorsReconciliationService
    {
        Contractor ReconcileContractor(Contractor contractor, bool automaticOnly);
    }
}
