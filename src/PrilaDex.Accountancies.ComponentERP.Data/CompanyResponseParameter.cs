using System.Collections.Generic;

namespace PrilaDex.Accountancies.ComponentERP.Data
{
    /// <summary>
    /// Which companies a helper is to describe (blank values match any), of which database types,
    /// with or without their extended data, and whether to try to enter them.
    /// </summary>
    public class CompanyResponseParameter
    {
        public string ServerName { get; set; }

        public string DatabaseName { get; set; }

        public string CompanyName { get; set; }

        public List<string> SupportedCompanyTypes { get; set; }

        public bool GetExtendedCompanyData { get; set; }

        public bool TryEnterCompany { get; set; }
    }
}
