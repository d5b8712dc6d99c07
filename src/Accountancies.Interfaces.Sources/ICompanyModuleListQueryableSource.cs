using System.Linq;

namespace Accountancies.Interfaces.Sources
{
    /// <summary>
    /// Rows of the company-module list.
    /// </summary>
    public interface ICompanyModuleListQueryableSource
    {
        IQueryable Query { get; }
    }
}
