using System.Data.Entity;
using System.Linq;
using Accountancies.DAL;

namespace Accountancies.Interfaces.Sources
{
    /// <summary>
    /// The company-module list's rows: the modules the program works with for the companies (the
    /// modules stored in the program's database), by product line and short name, read on each query.
    /// </summary>
    public class CompanyModuleListQueryableSource : ICompanyModuleListQueryableSource
    {
        public IQueryable Query
        {
            get
            {
                using (var context = new AccountanciesDbContext())
                    return context.ApplicationModules.AsNoTracking().OrderBy(m => m.ProductLine).ThenBy(m => m.ShortName).ToList().AsQueryable();
            }
        }
    }
}
