namespace Accountancies.Companies.Interfaces.Services
{
    /// <summary>
    /// Where a company lives and how to log on to its database server. Blank server, database
    /// or company match any.
    /// </summary>
    public interface IAdministrationParameters
    {
        string Server { get; }

        string Database { get; }

        string Company { get; }

        string Login { get; }

        string Password { get; }

        bool Integrated { get; }
    }
}
