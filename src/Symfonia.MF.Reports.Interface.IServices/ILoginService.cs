using Symfonia.MF.Reports.Models.User;
using Symfonia.MF.Reports.Models.Utils;

namespace Symfonia.MF.Reports.Interface.IServices
{
    /// <summary>Logs the worker on to the chosen company database and off.</summary>
    public interface ILoginService
    {
        /// <summary>Logs the selected worker on, unless no database is chosen or his ERP user is disabled.</summary>
        FeedbackMessage TryLogin(User user, string password, bool checkPassword = true);

        FeedbackMessage Login(User user, string password, bool checkPassword = true);

        void Logout();

        /// <summary>Keeps the chosen database for the next start.</summary>
        void SaveSelectedDatabase();
    }
}
