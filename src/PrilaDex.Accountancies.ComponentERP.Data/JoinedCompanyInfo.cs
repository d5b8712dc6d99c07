namespace PrilaDex.Accountancies.ComponentERP.Data
{
    /// <summary>
    /// A company joined to a product line: its server, database and name.
    /// </summary>
    public class JoinedCompanyInfo
    {
        public string ServerName { get; set; }

        public string DatabaseName { get; set; }

        public string CompanyName { get; set; }
    }
}
