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
