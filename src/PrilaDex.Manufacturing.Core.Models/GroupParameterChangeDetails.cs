namespace PrilaDex.Manufacturing.Core.Models
{
	public partial class GroupParameterChangeDetails
	{
		/// <summary>
		/// The numbering type chosen in the group change window (a NumerationType member, the combo's key),
		/// with its Change flag; the window binds both.
		/// </summary>
		public System.Enum NumerationTypeValue { get; set; }
		public bool ChangeNumerationType { get; set; }
	}
}
