/*
 * Quantities for one element of a set: the header quantity, the unit quantity, the element id, and
 * the default unit with its conversion factor.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
	public class SetElementQuantityRequest
	{
		public decimal SetHeaderQuantity { get; set; }
		public decimal UnitQuantity { get; set; }
		public int SetElementId { get; set; }
		public string UnitOfMeassureDef { get; set; }
		public decimal ConversionFactorUomDef { get; set; }
	}
}
