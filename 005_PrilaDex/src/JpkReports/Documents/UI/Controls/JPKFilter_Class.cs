/*
 * Defines search criteria for JPK declarations, as an interface and a serializable default
 * implementation. A criterion left null is unset. JpkFilter's string setters turn empty text into
 * null, and FixedRepository and FixedModule lock Repository and Module against later assignments.
 * The base Match accepts any record, so derived classes put the actual comparison in the virtual
 * overloads.
 */
namespace PrilaDex.JpkReports.Documents.UI.Controls
{
	using System;

	#region interface IJpkFilter
	public interface IJpkFilter
	{
		/// <summary>
		/// Repozytorium JPK.
		/// </summary>
		string Repository { get; set; }

		/// <summary>
		/// Moduł JPK, którego dotyczy.
		/// </summary>
		string Module { get; set; }

		/// <summary>
		/// When true, JpkFilter's Repository setter ignores every assignment; FixedModule does the
		/// same for Module.
		/// </summary>
		bool FixedRepository { get; set; }

		bool FixedModule { get; set; }

		string DeclarationType { get; set; }

		string ReportYear { get; set; }

		Months ReportPeriod { get; set; }

		string TaxPayerName { get; set; }

		string NIP { get; set; }

		string SignedBy { get; set; }

		bool? Valid { get; set; }

		bool? Signed { get; set; }

		bool? Sent { get; set; }

		bool? Confirmed { get; set; }

		/// <summary>
		/// Sprawdza czy deklaracja jest zgodna z kryteriami wyszukiwania.
		/// </summary>
		/// <param name="jpk">Analizowana deklaracja.</param>
		/// <returns>TRUE - jeśli jest zgodna z filtrem.</returns>
		bool Match(IJpkReportRecord jpk);

		/// <summary>
		/// Sprawdza czy deklaracja jest zgodna z kryteriami wyszukiwania.
		/// </summary>
		/// <param name="jpk">Analizowana deklaracja.</param>
		/// <param name="ignoreCase">
		/// TRUE - porównywanie bez wielkości znaków.
		/// FALSE - porównywanie ze zwróceniem uwagi na wielkość znaków.
		/// </param>
		/// <returns>TRUE - jeśli jest zgodna z filtrem.</returns>
		bool Match(IJpkReportRecord jpk, bool ignoreCase);
	}
	#endregion

	[Serializable]
	public class JpkFilter : IJpkFilter
	{
		// atrybuty instancji
		#region private

		/// <summary>
		/// Repozytorium JPK.
		/// </summary>
		private string repository;

		/// <summary>
		/// Moduł JPK, którego dotyczy.
		/// </summary>
		private string module;

		private bool fixedRepository;

		private bool fixedModule;

		private string declarationType;

		private string       year;
		private Months months;

		private string nip;
		private string taxPayerName;
		private string signedBy;

		private bool? valid;
		private bool? signed;
		private bool? sent;
		private bool? confirmed;

		#endregion

		// konstruktory klas
		#region public

		/// <summary>
		/// Konstruktor domyślny.
		/// </summary>
		public JpkFilter ()
		{
			repository = module = null;
			fixedRepository  = fixedModule = false;
			declarationType = null;
			year = null; months = Months.WholeYear;
			taxPayerName = nip = signedBy = null;
			valid = signed = sent = confirmed = null;
		}

		/// <summary>
		/// Konstruktor kopiujący.
		/// </summary>
		public JpkFilter(IJpkFilter filter) : this ()
		{
			// this() has already run, so a null source leaves the defaults in place.
			if (filter == null)
				return;

			// Fields are copied directly, bypassing the setters: empty strings from another
			// IJpkFilter implementation are kept as given, and the new filter's fixed flags do not
			// block the copy.
			repository      = filter.Repository;
		    module          = filter.Module;

			fixedRepository = filter.FixedRepository;
			fixedModule     = filter.FixedModule;

			declarationType = filter.DeclarationType;

			year = filter.ReportYear;
			months = filter.ReportPeriod;

			taxPayerName = filter.TaxPayerName;
			nip = filter.NIP;
			signedBy = filter.SignedBy;

			valid = filter.Valid;
			signed = filter.Signed;
			sent = filter.Sent;
			confirmed = filter.Confirmed;
		}

		#endregion

		// metody klasy 
		#region public

		public virtual bool Match(IJpkReportRecord jpk)
		{
			// The one-argument form compares case-insensitively.
			return Match(jpk, true);
		}

		public virtual bool Match(IJpkReportRecord jpk, bool ignoreCase)
		{
			// The base implementation returns true for every record, null included, so a plain
			// JpkFilter lets everything through.
			return true;
		}

		public void Default()
		{
			// Goes through the setters, so a fixed Repository or Module keeps its value and empty
			// text becomes null; the Fixed flags themselves are not reset.
			Repository = null; Module = null;
			DeclarationType = null;
			ReportYear = null; ReportPeriod = Months.WholeYear;
			TaxPayerName = null; NIP = null; SignedBy = null;

			Valid = Signed = Sent = Confirmed = null;
		}

		#endregion

		// właściwości klasy
		#region public
		
		public static string AnyValueName
		{ 
			// One label for all filters, held in a static field.
			get { return anyValue; } 
		}

		public string Repository
		{
			get { return repository; }
			set
			{
				// While the flag is set, assignments are dropped silently, null included;
				// otherwise empty text is stored as null.
				if (!fixedRepository)
					repository = String.IsNullOrEmpty(value) ? null : value;
			}
		}

		public string Module
		{
			get { return module; }
			set
			{
				if (!fixedModule)
					module = String.IsNullOrEmpty(value) ? null : value;
			}
		}

		public bool FixedRepository
		{
			get { return fixedRepository; }
			set { fixedRepository = value; }
		}

		public bool FixedModule
		{
			get { return fixedModule; }
			set { fixedModule = value; }
		}

		public string DeclarationType
		{
			get { return declarationType; }
			// Empty text is stored as null, so an empty criterion and an unset one look the same
			// to readers.
			set { declarationType = String.IsNullOrEmpty(value) ? null : value; }
		}

		public string ReportYear
		{
			get { return year; }
			set { year = String.IsNullOrEmpty(value) ? null : value; }
		}

		public Months ReportPeriod
		{
			get { return months; }
			set { months = value; }
		}

		public string TaxPayerName
		{
			get { return taxPayerName; }
			set { taxPayerName = String.IsNullOrEmpty(value) ? null : value; }
		}

		public string NIP
		{
			get { return nip; }
			set { nip = String.IsNullOrEmpty(value) ? null : value; }
		}

		public string SignedBy
		{
			get { return signedBy; }
			set { signedBy = String.IsNullOrEmpty(value) ? null : value; }
		}

		public bool? Valid
		{
			get { return valid; }
			set { valid = value; }
		}

		public bool? Signed
		{
			get { return signed; }
			set { signed = value; }
		}

		public bool? Sent
		{
			get { return sent; }
			set { sent = value; }
		}

		public bool? Confirmed
		{
			get { return confirmed; }
			set { confirmed = value; }
		}

		#endregion

		// ustalenia wewnętrzne
		#region private

		private static string anyValue = "-- dowolny --";

		#endregion
	}
}
