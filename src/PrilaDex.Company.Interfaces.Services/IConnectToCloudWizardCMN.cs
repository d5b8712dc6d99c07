using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Company.Interfaces;
using System.Collections.Generic;

namespace PrilaDex.Company.Interfaces.Services
{
    public interface IConnectToCloudWizardCMN
    {
        bool ShowAgentConnectionWizzard();
    }
}
