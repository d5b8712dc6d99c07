namespace PrilaDex.Audytor.Client.Models
{
    /// <summary>
    /// A user of the organisation in e-Audytor and the role it has there.
    /// </summary>
    public class User
    {
        public UserRole Role { get; set; }
    }

    /// <summary>
    /// The role of a user in e-Audytor; a user whose role is not known has none.
    /// </summary>
    public enum UserRole
    {
        None = 0,
        OrganizationAdmin = 1
    }
}
