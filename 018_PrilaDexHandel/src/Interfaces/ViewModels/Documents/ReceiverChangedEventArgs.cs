/*
 * Holds the receiver information before and after a change on a document. The constructor is the
 * only place that sets the three values, and it does not check the two infos for null.
 */
using PrilaDex.Handel.Interfaces.DTO.Contractors;

namespace PrilaDex.Handel.Interfaces.ViewModels.Documents
{
	public class ReceiverChangedEventArgs
	{
		public ReceiverChangedEventArgs(IDocumentContractorInfoDTO oldReceiverInfo, IDocumentContractorInfoDTO newReceiverInfo, bool isReceiverCopiedFromContractor)
		{
			IsReceiverCopiedFromContractor = isReceiverCopiedFromContractor;
			OldReceiverInfo = oldReceiverInfo;
			NewReceiverInfo = newReceiverInfo;
		}

		/// <summary>
		/// Set from the third constructor argument. It marks whether the receiver change was
		/// flagged as copied from the contractor.
		/// </summary>
		public bool IsReceiverCopiedFromContractor { get; private set; }
		public IDocumentContractorInfoDTO OldReceiverInfo { get; private set; }
		public IDocumentContractorInfoDTO NewReceiverInfo { get; private set; }
	}
}
