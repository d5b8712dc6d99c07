using System.Collections.Generic;

namespace PrilaDex.Company.Interfaces.Services
{
    /// <summary>
    /// Shows the wizards that connect companies, or the desktop agent, to the cloud; true when the
    /// user finished them.
    /// </summary>
    public interface IConnectToCloudWizard
    {
        bool ShowConnectionWizzard(List<ICompanyInfo> companies);

        bool ShowAgentConnectionWizzard();
    }
}
