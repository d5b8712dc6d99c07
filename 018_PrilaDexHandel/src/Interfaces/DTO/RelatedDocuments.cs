/*
 * One row describing a related document: its id, its document type, its code, an optional date and
 * a group description.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DTO
{
	public class RelatedDocuments
	{
		public int Id { get; set; }
		public int DocumentTypeId { get; set; }
		public int CharakterDocumentId { get; set; }
		public string DocumentCode { get; set; }
		public DateTime? DateW { get; set; }
		public int OldNew { get; set; }
		public string GroupDescription { get; set; }
		public int Buffer { get; set; }
	}
}
