/*
 * Returns a non-generic IQueryable over contractors, so typed LINQ operators cannot be applied to
 * it directly.
 */
using System.Linq;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Contractors
{
    public interface IDynamicContractorsRepository
    {
        IQueryable GetContractorsQueryable();
    }
}
