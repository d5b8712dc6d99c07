using System.Collections.Generic;

namespace PrilaDex.Accountancies.ComponentERP.Data
{
    /// <summary>
    /// The companies a helper found joined to its product line.
    /// </summary>
    public class JoinedCompaniesResponseResult
    {
        public List<JoinedCompanyInfo> JoinedCompanies { get; set; }
    }
}
