/*
 * Implements ICompanyInfo as a plain holder: the company's names, NIP and key, its server and
 * database, the database version and the status.
 */
using PrilaDex.Company.Interfaces.Services;

namespace PrilaDex.Company.Interfaces.DTO
{
    public class CompanyInfo : ICompanyInfo
    {
        public string CompanyName { get; set; }

        public string CompanyFullName { get; set; }

        public string CompanyNIP { get; set; }

        public string ArchCompanyId { get; set; }

        public string ServerName { get; set; }

        public string DatabaseName { get; set; }

        public string DatabaseVersion { get; set; }

        public CompanyStatus Status { get; set; }
    }
}
