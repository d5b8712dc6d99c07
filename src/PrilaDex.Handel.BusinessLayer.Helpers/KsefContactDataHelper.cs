// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (the KSeF related-parties window and the e-invoice services).
using System.Linq;

namespace PrilaDex.Handel.BusinessLayer.Helpers
{
    /// <summary>Contact data as a KSeF party carries it.</summary>
    public static class KsefContactDataHelper
    {
        /// <summary>The digits of a phone number, with a leading plus kept; nothing when no digit is given.</summary>
        public static string NormalizePhone(string phone)
        {
            if (string.IsNullOrWhiteSpace(phone))
                return null;

            string trimmed = phone.Trim();
            string digits = new string(trimmed.Where(char.IsDigit).ToArray());
            if (digits.Length == 0)
                return null;
            return trimmed.StartsWith("+") ? "+" + digits : digits;
        }
    }
}
