/*
 * Holds the same 22 other-party fields as plain auto-properties, with the dictionary-backed fields
 * flattened to their int or string codes, and publishes the field names through Props.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class KsefOtherPartyLight : PrilaDex.Common.Metadata.API.Services.LightDataRow
	{
		public int Id { get; set; }

		public int PartyType { get; set; }

		public int? BranchId { get; set; }

		public int? ContractorId { get; set; }

		public int? EmployeeId { get; set; }

		public string Name { get; set; }

		/// <summary>
		/// Role and IdentifierType keep only the dictionary code; this row stores no display text
		/// for them.
		/// </summary>
		public int Role { get; set; }

		public string RoleDescription { get; set; }

		public decimal? SharePercentage { get; set; }

		public int IdentifierType { get; set; }

		public string Nip { get; set; }

		public string NipUE { get; set; }

		public string OtherTaxId { get; set; }

		public string InternalId { get; set; }

		public string CountryCode { get; set; }

		public string Eori { get; set; }

		public string Address { get; set; }

		public string Gln { get; set; }

		public string Email { get; set; }

		public string Phone { get; set; }

		public bool AddedByUser { get; set; }

		public bool IsAutomaticRowDeleted { get; set; }

		/// <summary>
		/// Props returns LocalProps, whose 22 names follow the declaration order above and match
		/// the KsefOtherParty keys; a new property needs its name added there as well.
		/// </summary>
		public static string[] Props { get { return LocalProps; } }

		protected static readonly string[] LocalProps = new string[] { "Id", "PartyType", "BranchId", "ContractorId", "EmployeeId", "Name", "Role", "RoleDescription", "SharePercentage", "IdentifierType", "Nip", "NipUE", "OtherTaxId", "InternalId", "CountryCode", "Eori", "Address", "Gln", "Email", "Phone", "AddedByUser", "IsAutomaticRowDeleted" };
	}
}
