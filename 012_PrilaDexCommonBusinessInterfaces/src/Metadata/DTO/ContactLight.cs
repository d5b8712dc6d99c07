/*
 * Keeps contact details as nine string auto-properties on a LightDataRow. A static array names
 * them in declaration order for callers that work by property name.
 */
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
    public class ContactLight : LightDataRow
    {
        public string FirstName { get; set; }

        public string SurName { get; set; }

        public string Telephone1 { get; set; }

        public string Telephone2 { get; set; }

        public string Tlf { get; set; }

        public string Fax { get; set; }

        public string Email { get; set; }

        public string Website { get; set; }

        public string Facebook { get; set; }

        /// <summary>
        /// Each entry must spell its property exactly, including SurName and Tlf, so that
        /// name-based lookups line up.
        /// </summary>
        protected static readonly string[] LocalProps = new string[]
        {
            "FirstName",
            "SurName",
            "Telephone1",
            "Telephone2",
            "Tlf",
            "Fax",
            "Email",
            "Website",
            "Facebook"
        };

        public static string[] Props => LocalProps;
    }
}
