/*
 * Holds the contractor information before and after a change on a document. The constructor is the
 * only place that sets the two values, and it accepts null for either because it performs no
 * checks.
 */
using PrilaDex.Handel.Interfaces.DTO.Contractors;

namespace PrilaDex.Handel.Interfaces.ViewModels.Documents
{
	public class ContractorChangedEventArgs
	{
		public ContractorChangedEventArgs(IDocumentContractorInfoDTO oldContractorInfo, IDocumentContractorInfoDTO newContractorInfo)
		{
			OldContractorInfo = oldContractorInfo;
			NewContractorInfo = newContractorInfo;
		}

		public IDocumentContractorInfoDTO OldContractorInfo { get; private set; }
		public IDocumentContractorInfoDTO NewContractorInfo { get; private set; }

	}
}
