/*
 * Plain holder that pairs a server and database name with a company name and its configured
 * database info. It has no logic, and every property can be set freely.
 */
using Symfonia.Common.DAL;
using PrilaDex.Administration.Interfaces;
namespace PrilaDex.Administration.ApplicationLayer
{
    public class DBInfo : IDBInfo
    {
        public string ServerName
        {
            get;
            set;
        }

        public string DatabaseName
        {
            get;
            set;
        }

        public string CompanyName
        {
            get;
            set;
        }

        public IConfiguredDatabaseInfo DatabaseInfo
        {
            get;
            set;
        }
    }
}
