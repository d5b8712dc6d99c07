/*
 * Holds login and company state as static members shared across the whole process. Every reader
 * sees the last assigned value, and members never assigned stay false or null.
 */
namespace PrilaDex.Modules.Forte.Manufacturing
{
    public static class Session
    {
        private static bool companyLoggedIn = false;
        public static bool CompanyLoggedIn
        {
            get { return companyLoggedIn; }
            set { companyLoggedIn = value; }
        }

        public static Symfonia.Common.Defs.IIdentifier UserId;
        public static string CompanyName;
        public static string CompanyShortcut;
        public static bool UserLoggedIn;
        
        #region Common
        public static string CommonSessionID;
        public static string OwnerTag;
        public static Symfonia.Common.Defs.IModule MFPlugin;
        #endregion
    }
}
