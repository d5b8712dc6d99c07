namespace PrilaDex.Users.Interfaces.DTO
{
    /// <summary>
    /// A user of the program: the id that the data stores and the login name.
    /// </summary>
    public class User
    {
        public int Id { get; set; }

        public string Login { get; set; }
    }
}
