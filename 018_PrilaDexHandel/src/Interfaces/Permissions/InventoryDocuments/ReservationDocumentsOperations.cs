/*
 * Permission identifiers for reservation-document operations. Each is a constant string that maps
 * two keys to a code. As const fields, these values are inlined into callers at compile time, so
 * changing one requires rebuilding those assemblies.
 */
namespace PrilaDex.Handel.Interfaces.Permissions.InventoryDocuments
{
	public class ReservationDocumentsOperations
	{
		public const string ViewCardIndex = "{'Symfonia':'2362','SymfoniaERP':'HMF2362'}";
		public const string ChangeReservationMode = "{'Symfonia':'2311','SymfoniaERP':'HMF2311'}";
		public const string ExportReservationDocuments = "{'Symfonia':'2060','SymfoniaERP':'HMF2060'}";
	}
}
