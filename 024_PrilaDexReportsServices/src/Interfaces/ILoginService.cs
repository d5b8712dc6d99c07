/*
 * Declares signing a user in with a password, with a bool for success, and an asynchronous logout.
 */
using System.Threading.Tasks;
using Symfonia.MF.Reports.Models;

namespace PrilaDex.Reports.Services.Interfaces
{
    public interface ILoginService
    {
        bool Login(Symfonia.MF.Reports.Models.User.User user, string password);
        Task Logout();
    }
}
