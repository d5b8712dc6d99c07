using System.Threading.Tasks;

namespace PrilaDex.Company.Interfaces.Services
{
    /// <summary>
    /// The user interface of the signed-in cloud account: the status strip and the window that
    /// changes the account.
    /// </summary>
    public interface ICurrentUserSymfoniaIdUIController
    {
        void UpdateStatusStrip(string userName);

        Task ShowChangeUserWindowAsync();
    }
}
