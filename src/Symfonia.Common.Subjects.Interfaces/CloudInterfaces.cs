using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Symfonia.Common.DAL;

namespace Symfonia.Common.Subjects.Interfaces
{
    /// <summary>Connects companies (or the agent) to the cloud, through the host's wizard.</summary>
    public interface IConnectToCloudWizardCMN
    {
        bool ShowConnectionWizzard(IEnumerable<IConfiguredDatabaseInfo> firmList);

        bool ShowAgentConnectionWizzard();
    }

    /// <summary>The cloud account the current user works with.</summary>
    public interface ICurrentUserSymfoniaIdControllerCMN
    {
        string UserName { get; }

        event EventHandler UserChanged;

        Task ChangeUser();

        void SetUser(string email);
    }
}
