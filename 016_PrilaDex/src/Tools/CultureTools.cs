namespace PrilaDex.Tools
{
	using System;

	using Symfonia.Common.Defs;

	/// <summary>Klasa statyczna zawierająca narzędzia do prezentacji wartości wg formatu
	/// obowiązującej kultury</summary>
	public static class CultureTools
	{
		/// <summary>Zamienia datę na format krótki z przyjętej kultury</summary>
		/// <param name="dateTime">Wskazywana data z czasem</param>
		/// <returns>Datę w formacie krótkim z przyjętej kultury</returns>
		public static string DateTimeFormat(DateTime dateTime)
		{
			string result = "";
			// Dates on or beyond the SCTDateTime bounds are treated as "no date" and yield an
			// empty string; only the date part is compared, so any time on the boundary day also
			// counts.
			if (dateTime.Date >= SCTDateTime.MaxValue.Date ||
				dateTime.Date <= SCTDateTime.MinValue.Date)
				return result;

			result = dateTime.ToShortDateString();
			return result;
		}

		/// <summary>Zwraca datę w formacie XSD (RFC 3339)</summary>
		/// <param name="dateTime">Wskazywana data z czasem</param>
		/// <returns>Datę w formacie XSD (RFC 3339)</returns>
		public static string XsdDateFormat(DateTime dateTime) 
		{ 
			// Only the date part is written, so the time of day and any offset are dropped; for
			// example 2021-03-05 14:30 becomes "2021-03-05".
			return dateTime.ToString("yyyy-MM-dd"); 
		} 
	}
}
