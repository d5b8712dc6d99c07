/*
 * Flat, plain-property form of a contact entry with the same member names as ContactDetail. Props
 * exposes LocalProps, which lists those names in declaration order.
 */
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
    public class ContactDetailLight : LightDataRow
    {
        public int Id { get; set; }

        public string TypeIcon { get; set; }
        /// <summary>
        /// Type holds the bare integer that ContactDetail keeps inside its dictionary wrapper.
        /// </summary>
        public int Type { get; set; }
        public string Content { get; set; }
        public string DocumentTypes { get; set; }
        public string Comment { get; set; }
        public bool IsDefault { get; set; }

        protected static readonly string[] LocalProps = new string[] { "Id", "TypeIcon", "Type", "Content", "DocumentTypes", "Comment", "IsDefault"
            };
        public static string[] Props { get { return LocalProps; } }
    }
}
