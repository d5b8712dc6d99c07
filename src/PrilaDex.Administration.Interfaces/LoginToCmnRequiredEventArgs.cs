using System;

namespace PrilaDex.Administration.Interfaces
{
    /// <summary>
    /// The company to log on to and, when known already, the user's credentials.
    /// </summary>
    public class LoginToCmnRequiredEventArgs : EventArgs
    {
        public LoginToCmnRequiredEventArgs(ICompanyInfo companyInfo)
        {
            CompanyInfo = companyInfo;
        }

        public ICompanyInfo CompanyInfo { get; }

        public string UserName { get; set; }

        public string UserPassword { get; set; }

        public bool IntegratedLogin { get; set; }
    }
}
