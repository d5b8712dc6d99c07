/*
 * Declares the signed-in account's name, a change event, setting it by e-mail, and asynchronous
 * changing and window display.
 */
using System.Threading.Tasks;
using System;

namespace PrilaDex.Company.Interfaces.Services
{
    public interface ICurrentUserSymfoniaIdController
    {
        string UserName { get; }
        event EventHandler UserChanged;
        void SetUser(string email);
        Task ChangeUser(bool verifyToken = false);
        Task ShowChangeUserWindowAsync();
    }
}
