/*
 * Stock document statuses: cancelled -1, awaiting 0 and issued 10, with Buffor set apart at 100.
 */
using PrilaDex.Common.Enums;

namespace PrilaDex.Manufacturing.Core.Enums
{
	public enum StockDocStatus
	{
		[EnumDescription( "Anulowany" )]
		Cancelled = -1,

		[EnumDescription( "Oczekujący" )]
		Awaiting = 0,

		[EnumDescription( "Wystawiony" )]
		Issued = 10,

		[EnumDescription( "Bufor" )]
		Buffor = 100
	}
}
