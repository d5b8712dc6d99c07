/*
 * Bundles what a contractor change on a document needs: the operation arguments, the document, the
 * old and new contractor ids and a field path. Either id may be null when no contractor is given.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
	public class ChangeContractorParams
	{
		public ExecuteOperationArgs OperationArgs { get; set; }
		public BaseDocument Document { get; set; }
		public int? NewContractorId { get; set; }
		public int? OldContractorId { get; set; }
		public string FieldPath { get; set; }
	}
}
