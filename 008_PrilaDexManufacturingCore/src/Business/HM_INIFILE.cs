/*
 * Maps rows of the HM.INIFILE table to an XPO object with four string columns, plik, sekcja, klucz
 * and napis; every setter goes through SetPropertyValue so XPO tracks changes, and rows are
 * identified by the Key field.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
	[Persistent("HM.INIFILE")]
	public class HM_INIFILE : XPLiteObject
	{
		/// <summary>
		/// XPLiteObject has no built-in OID, so this Key field is the only identity XPO uses to
		/// load, update and delete the row.
		/// </summary>
		[Key, Persistent]
		public MyViewKey Key;

		public HM_INIFILE(Session session) : base(session) { }
		public override void AfterConstruction() { base.AfterConstruction(); }

		string fPlik;
		[Persistent("plik")]
		public string Plik
		{
			get { return fPlik; }
			set { SetPropertyValue<string>("Plik", ref fPlik, value); }
		}

		string fSekcja;
		[Persistent("sekcja")]
		public string Sekcja
		{
			get { return fSekcja; }
			set { SetPropertyValue<string>("Sekcja", ref fSekcja, value); }
		}

		string fKlucz;
		[Persistent("klucz")]
		public string Klucz
		{
			get { return fKlucz; }
			set { SetPropertyValue<string>("Klucz", ref fKlucz, value); }
		}

		string fNapis;
		[Persistent("napis")]
		public string Napis
		{
			get { return fNapis; }
			set { SetPropertyValue<string>("Napis", ref fNapis, value); }
		}
	}
}
