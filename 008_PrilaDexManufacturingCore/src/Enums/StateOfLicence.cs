/*
 * A flags enum; each state has its own bit, so states combine with OR.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using System;

	[Flags]
	public enum StateOfLicence
	{
		Unknown = 0x0001,
		Initialized = 0x0002,
		Authorized = 0x0004,
		Activated = 0x0008,
		Expired = 0x0010,
	}
}
