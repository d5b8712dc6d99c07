/*
 * Opens the remote assistant asynchronously; callers await the returned Task.
 */
using System.Threading.Tasks;

namespace PrilaDex.Common.Business.Interfaces.RemoteAssist
{
    public interface IRemoteAssistProvider
    {
        Task OpenRemoteAssistant();
    }
}
