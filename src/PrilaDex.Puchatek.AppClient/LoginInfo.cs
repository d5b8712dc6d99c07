namespace PrilaDex.Puchatek.AppClient
{
    /// <summary>The logged-on user of the portal account.</summary>
    public class LoginInfo
    {
        public int LoginId { get; set; }
        public string Login { get; set; }
    }
}
