/*
 * Compares company entries by value: two are equal when company name, database name, admin name,
 * user name and server name all match.
 */
using System.Collections.Generic;
using PrilaDex.Administration.Interfaces;

namespace PrilaDex.Administration.ApplicationLayer.Tools
{
    public class CompanyListsComparer : IEqualityComparer<ICompanyInfo>
    {
        public bool Equals(ICompanyInfo x, ICompanyInfo y) => 
             x.CompanyName == y.CompanyName &&
             x.DatabaseName == y.DatabaseName &&
             x.DbAdminName == y.DbAdminName &&
             x.DbUserName == y.DbUserName &&
             x.ServerName == y.ServerName;

        /// <summary>
        /// Combines the five hashes with the usual multiply-by-23 scheme; unchecked lets overflow
        /// wrap. Each name must be non-null, because GetHashCode is called on each.
        /// </summary>
        public int GetHashCode(ICompanyInfo obj) => unchecked(
            (((((((17 * 23) + obj.CompanyName.GetHashCode()) * 23) + obj.DatabaseName.GetHashCode()) * 23) + obj.DbAdminName.GetHashCode()) * 23 +
            obj.DbUserName.GetHashCode()) * 23 + obj.ServerName.GetHashCode());
        }
    }
