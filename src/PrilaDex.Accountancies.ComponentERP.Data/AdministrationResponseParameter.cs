namespace PrilaDex.Accountancies.ComponentERP.Data
{
    /// <summary>
    /// The database a helper is to work on (convert, add the administrator account) and how to log on to it.
    /// </summary>
    public class AdministrationResponseParameter
    {
        public string ServerName { get; set; }

        public string DatabaseName { get; set; }

        public string Login { get; set; }

        public string Password { get; set; }

        public bool Integrated { get; set; }
    }
}
