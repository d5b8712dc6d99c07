/*
 * One selectable lookup entry with an id, a shortcut and a title.
 */
using PrilaDex.Common.Tools;

namespace PrilaDex.Handel.Interfaces.DTO
{
	public class FieldLookup
	{
		public int Id { get; set; }
		/// <summary>
		/// Not stored: each read computes it from Shortcut through MarkerHelper.GetVisibleValue.
		/// </summary>
		public string Marker => MarkerHelper.GetVisibleValue(Shortcut);
		public string Shortcut { get; set; }
		public string Title { get; set; }
	}
}
