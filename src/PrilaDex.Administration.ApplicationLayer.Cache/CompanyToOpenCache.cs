using PrilaDex.Administration.Interfaces;

namespace PrilaDex.Administration.ApplicationLayer.Cache
{
    /// <summary>
    /// The company chosen to be opened, kept across the log-off of the current session until the
    /// launch flow opens it (or the choice is cancelled).
    /// </summary>
    public static class CompanyToOpenCache
    {
        private static readonly object sync = new object();
        private static ICompanyInfo company;
        private static bool blocked;

        /// <summary>Whether the company waiting to be opened is blocked (opened read-only).</summary>
        public static bool IsBlocked
        {
            get { lock (sync) return blocked; }
        }

        public static void AddOrRefresh(ICompanyInfo companyInfo, bool isBlocked = false)
        {
            lock (sync)
            {
                company = companyInfo;
                blocked = isBlocked;
            }
        }

        public static ICompanyInfo Get()
        {
            lock (sync) return company;
        }

        public static void Clear()
        {
            lock (sync)
            {
                company = null;
                blocked = false;
            }
        }
    }
}
