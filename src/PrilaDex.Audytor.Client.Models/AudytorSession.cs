namespace PrilaDex.Audytor.Client.Models
{
    /// <summary>
    /// A session of the e-Audytor service and whether a user is logged on in it.
    /// </summary>
    public class AudytorSession
    {
        public string SessionId { get; set; }

        public bool UserLoggedId { get; set; }
    }
}
