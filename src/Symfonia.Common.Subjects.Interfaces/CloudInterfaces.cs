using System;
using System.Threading.Tasks;

namespace Symfonia.Common.Subjects.Interfaces
{
    /// <summary>The cloud account the current user works with.</summary>
    public interface ICurrentUserSymfoniaIdControllerCMN
    {
        string UserName { get; }

        event EventHandler UserChanged;

        Task ChangeUser();

        void SetUser(string email);
    }
}

namespace Symfonia.Common.Subjects.Interfaces
{
    /// <summary>The wizard that connects the configured companies (or the agent) to the cloud; answers whether the
    /// user went through with it.</summary>
    public interface IConnectToCloudWizardCMN
    {
        bool ShowConnectionWizzard(System.Collections.Generic.IEnumerable<Symfonia.Common.DAL.IConfiguredDatabaseInfo> firmList);

        bool ShowAgentConnectionWizzard();
    }
}
