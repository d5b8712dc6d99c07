namespace PrilaDex.Administration.Interfaces.Models
{
    /// <summary>
    /// The credentials that the user entered and whether the dialog was confirmed.
    /// </summary>
    public interface ILoginParams
    {
        string Login { get; }

        string Password { get; }

        bool Result { get; set; }
    }
}
