using PrilaDex.Administration.Interfaces.Models;

namespace PrilaDex.Administration.BusinessLayer.Models
{
    /// <summary>The credentials entered in a log-in dialog and whether it was confirmed.</summary>
    public class LoginParams : ILoginParams
    {
        public LoginParams(string login, string password)
        {
            Login = login;
            Password = password;
        }

        public string Login { get; }

        public string Password { get; }

        public bool Result { get; set; }
    }
}
