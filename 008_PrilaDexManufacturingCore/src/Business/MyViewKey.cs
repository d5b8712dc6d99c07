/*
 * A struct of four strings whose Persistent attributes map each field to a stored column name.
 */
namespace PrilaDex.Manufacturing.Core.Business
{
	using DevExpress.Xpo;

	public struct MyViewKey
	{
		[Persistent("plik")]
		public string FirstColumn;
		[Persistent("sekcja")]
		public string SecondColumn;
		[Persistent("klucz")]
		public string ThirdColumn;
		[Persistent("napis")]
		public string FourthColumn;
	}
}
