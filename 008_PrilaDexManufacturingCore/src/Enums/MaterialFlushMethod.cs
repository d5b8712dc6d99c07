/*
 * Material flush method: Auto is 0, and so the default, and Manual is 1.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum MaterialFlushMethod
	{
		[EnumDescription("Automatycznie")]
		Auto = 0,

		[EnumDescription("Ręcznie")]
		Manual = 1,
	}
}
