/*
 * Re-declares Query with a setter through new, so this source's query can be replaced.
 */
using PrilaDex.App.Interfaces.DynamicDataAccess;
using System.Linq;

namespace PrilaDex.Handel.Core.Interfaces.Sources.Contractors
{
    public interface IContractorsReconciliationQueryableSource : IContractorsListQueryableSource
    {
        new IQueryable Query { get; set; }
    }
}
