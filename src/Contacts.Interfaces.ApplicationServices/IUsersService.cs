namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Users of the program.
    /// </summary>
    public interface IUsersService
    {
    }
}
