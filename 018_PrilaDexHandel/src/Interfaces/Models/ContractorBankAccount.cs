/*
 * A short view of a contractor's bank account: the number, whether it is the default, whether it
 * is in the taxpayer registry, and a nullable verification date.
 */
using System;

namespace PrilaDex.Handel.Interfaces.Models
{
	public class ContractorBankAccount
	{
		public int Id { get; set; }
		public string AccountNo { get; set; }
		public DateTime? VerificationDate { get; set; }
		public bool IsInTaxPayerRegistry { get; set; }
		public bool IsDefault { get; set; }
	}
}
