/*
 * Full details of a contractor's bank account: identity, name, number, bank, SWIFT/BIC code and
 * flags for its state and kind.
 */
using System;

namespace PrilaDex.Handel.Interfaces.Models
{
	public class ContractorBankAccountDetails
	{
		public int Id { get; set; }
		public Guid Guid { get; set; }
		public string AccountName { get; set; }
		public string AccountNo { get; set; }
		public string BankName { get; set; }
		public string SwiftBicNumber { get; set; }
		public bool IsActive { get; set; }
		public bool IsDefault { get; set; }
		public bool IsVatAccount { get; set; }
		public bool IsElectronic { get; set; }
		public bool IsInTaxPayerRegistry { get; set; }
		/// <summary>
		/// A status string kept beside the boolean IsInTaxPayerRegistry, so a text status can
		/// travel with the flag.
		/// </summary>
		public string IsInTaxPayerRegistryStatus { get; set; }
		public DateTime? VerificationDate { get; set; }
	}
}
