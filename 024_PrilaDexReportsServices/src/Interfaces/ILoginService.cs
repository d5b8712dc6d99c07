using System.Threading.Tasks;
using PrilaDex.Reports.Model;

namespace PrilaDex.Reports.Services.Interfaces
{
    public interface ILoginService
    {
        /// <summary>
        /// Returns whether the password was accepted for the user.
        /// </summary>
        bool Login(Model.User user, string password);
        /// <summary>
        /// Asynchronous, unlike Login.
        /// </summary>
        Task Logout();
    }
}
