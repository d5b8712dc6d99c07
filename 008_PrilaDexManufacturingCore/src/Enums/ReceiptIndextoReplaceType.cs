/*
 * Three kinds of replaceable receipt index, implicitly numbered 0 to 2.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	public enum ReceiptIndexToReplaceType
	{
		BOM,
		Koszt,
		Odpad
	}
}
