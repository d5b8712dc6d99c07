/*
 * Declares the current account's name, a change notification, setting the user by e-mail, and an
 * asynchronous change that can verify the token.
 */
using PrilaDex.Common.Application;
using PrilaDex.Company.Interfaces.Services;
using System.Threading.Tasks;
using System;

namespace PrilaDex.Company.Interfaces.Services
{
    public interface ICurrentUserSymfoniaIdService
    {
        string UserName { get; }
        event EventHandler UserChanged;
        void SetUser(string email);
        Task ChangeUserAsync(bool verifyToken = false);
    }
}
