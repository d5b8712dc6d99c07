/*
 * Stock document kinds whose values are char literals, so each stored number is that letter's
 * character code.
 */
namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	public enum StockDocKind
	{
		[EnumDescription("Wydanie")]
		Issue = 'L',

		[EnumDescription("Korekta wydania")]
		IssueCorrection = 'M',

		[EnumDescription("Przyjęcie")]
		Income = 'J',

		[EnumDescription("Korekta przyjęcia")]
		IncomeCorrection = 'K',

		[EnumDescription("Przesunięcie")]
		Transfer = 'T'
	}
}
