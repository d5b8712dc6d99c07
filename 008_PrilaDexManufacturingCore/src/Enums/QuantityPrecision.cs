/*
 * Each value equals its count of decimal places, from 0 for integers up to 4, so it can serve
 * directly as a digit count.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum QuantityPrecision
	{
		[EnumDescription("Liczba całkowita")]
		PrecisionInt = 0,

		[EnumDescription("1 miejsce dziesiętne")]
		Precision1 = 1,

		[EnumDescription("2 miejsca dziesiętne")]
		Precision2 = 2,

		[EnumDescription("3 miejsca dziesiętne")]
		Precision3 = 3,

		[EnumDescription("4 miejsca dziesiętne")]
		Precision4 = 4
	}
}
