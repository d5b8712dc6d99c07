namespace PrilaDex.Manufacturing.Core.Enums
{
	using PrilaDex.Common.Enums;

	/// <summary>
	/// The document kind an additional field is defined for (MF.ProductionAdditionalFields.Context); the
	/// order window reads its own fields with Context 10.
	/// </summary>
	public enum AdditionalFieldContext
	{
		[EnumDescription("Karta technologiczna")]
		ProductionReceipt = 0,

		[EnumDescription("Zlecenie produkcyjne")]
		ProductionOrder = 10,

		[EnumDescription("Plan produkcji")]
		ProductionPlan = 20,
	}
}
