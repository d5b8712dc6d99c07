namespace PrilaDex.Users.Interfaces.DTO
{
    /// <summary>
    /// A user of the program: the id that the data stores, the login name and how the user logs on.
    /// </summary>
    public class User
    {
        public int Id { get; set; }

        public string Login { get; set; }

        public AuthenticationMode Authentication { get; set; }
    }
}
