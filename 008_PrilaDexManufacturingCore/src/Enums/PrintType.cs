namespace PrilaDex.Manufacturing.Core.Enums
{
	/// <summary>
	/// Process printouts versus process reports.
	/// </summary>
	public enum PrintType
	{
		// Wydruki procesowe
		PrintTypePrintout,

		// Raporty procesowe
		PrintTypeReports
	}
}
