namespace PrilaDex.Users.Interfaces.DTO
{
    /// <summary>
    /// How a user logs on: with the program's password or with the Windows (Active Directory)
    /// account.
    /// </summary>
    public enum AuthenticationMode
    {
        Password,
        ActiveDirectory,
    }
}
