using System.Net.Mail;

namespace Symfonia.PL.Common.eArchive.API.Interfaces
{
    /// <summary>
    /// Checks an e-mail address typed for the file hub's notifications: one address, as
    /// System.Net.Mail reads it, with nothing around it.
    /// </summary>
    public class LorvomexCloudFileHubUserInputHelperService : ILorvomexCloudFileHubUserInputHelperService
    {
        public bool IsEmailAddressValid(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return false;
            try
            {
                return new MailAddress(email).Address == email.Trim();
            }
            catch (System.FormatException)
            {
                return false;
            }
        }
    }
}
