using System.Collections.Generic;
using System.Linq;
using PrilaDex.Administration.Interfaces;

namespace PrilaDex.Administration.ApplicationLayer.Cache
{
    /// <summary>
    /// The company list last read, kept for the session, with whether the company opened from it is
    /// blocked.
    /// </summary>
    public static class CompanyListCache
    {
        private static readonly object sync = new object();
        private static List<ICompanyInfo> companies;
        private static bool blocked;

        /// <summary>Whether the company opened from the list is blocked.</summary>
        public static bool IsBlocked
        {
            get { lock (sync) return blocked; }
        }

        public static void AddOrRefresh(IEnumerable<ICompanyInfo> list, bool isBlocked = false)
        {
            lock (sync)
            {
                companies = list?.ToList();
                blocked = isBlocked;
            }
        }

        /// <summary>The cached list (a copy); null when none is kept.</summary>
        public static IList<ICompanyInfo> Get()
        {
            lock (sync) return companies?.ToList();
        }

        public static void Clear()
        {
            lock (sync)
            {
                companies = null;
                blocked = false;
            }
        }
    }
}
