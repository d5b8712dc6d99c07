/*
 * A value-type record of a foreign order header: its number, operation date, gross value and
 * currency text.
 */
using System;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
	public struct ForeignOrderHeaderDataDTO
	{
		public string DocumentNumber { get; set; }
		public DateTime OperationDate { get; set; }
		public decimal ValueGross { get; set; }
		public string Currency { get; set; }
	}
}
