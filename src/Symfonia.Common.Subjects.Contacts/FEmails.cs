using System;
using System.Net.Mail;

namespace Symfonia.Common.Subjects.Contacts
{
    /// <summary>Checks of the e-mail addresses given as contacts.</summary>
    public static class FEmails
    {
        public static bool IsEmailValid(string email) => IsEmailValid(email, false);

        /// <summary>
        /// Whether the text is one e-mail address (or, when <paramref name="allowList"/>, a list separated by ';' or ',');
        /// no text passes (the callers check optional fields: a contact's or a KSeF party's address).
        /// </summary>
        public static bool IsEmailValid(string email, bool allowList)
        {
            if (string.IsNullOrWhiteSpace(email)) return true;
            var parts = allowList ? email.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries) : new[] { email };
            foreach (var p in parts)
            {
                try
                {
                    var a = new MailAddress(p.Trim());
                    if (a.Address != p.Trim() || a.Host.IndexOf('.') < 0) return false;
                }
                catch (FormatException) { return false; }
            }
            return parts.Length > 0;
        }
    }
}
