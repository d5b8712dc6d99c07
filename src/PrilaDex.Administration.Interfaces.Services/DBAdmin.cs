using System.Configuration;
using System.Security;

namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// The database administrator's credentials that the program keeps in its settings
    /// (DBAdminLogin, DBAdminPassword); null when none are kept.
    /// </summary>
    public class DBAdmin : IDBAdmin
    {
        public string GetLogin() => ConfigurationManager.AppSettings["DBAdminLogin"];

        public SecureString GetPassword()
        {
            var text = ConfigurationManager.AppSettings["DBAdminPassword"];
            if (text == null)
                return null;
            var password = new SecureString();
            foreach (var c in text)
                password.AppendChar(c);
            password.MakeReadOnly();
            return password;
        }
    }
}
