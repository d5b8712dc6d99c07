/*
 * Holds a read-only copy of another IAdministrationParameters instance's server, database,
 * company, login, password and integrated-login flag, taken once in the constructor.
 */
using Accountancies.Companies.Interfaces.Services;

namespace Companies.ApplicationServices.Services
{
    /// <summary>
    /// Administration parameters copied from others; from none, all blank (any server, database
    /// and company).
    /// </summary>
    public class AdministrationParameters : IAdministrationParameters
    {
        public AdministrationParameters(IAdministrationParameters source)
        {
            // With a null source the get-only properties keep their defaults: every string is null
            // and Integrated is false.
            if (source == null)
            {
                return;
            }

            // Values are captured here, so later changes to the source do not show through this
            // object.
            Server = source.Server;
            Database = source.Database;
            Company = source.Company;
            Login = source.Login;
            Password = source.Password;
            Integrated = source.Integrated;
        }

        public string Server { get; }

        public string Database { get; }

        public string Company { get; }

        public string Login { get; }

        public string Password { get; }

        public bool Integrated { get; }
    }
}
