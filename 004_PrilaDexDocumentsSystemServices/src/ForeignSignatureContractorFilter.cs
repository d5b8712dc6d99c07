/*
 * Builds a filter value that keeps only signatures whose contractor feature equals the given
 * contractor identifier, using an equality test.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.DocumentsSystem.Services;

public class ForeignSignatureContractorFilter : BaseListedDetailedElementFeatureFilterValue
{
    public ForeignSignatureContractorFilter(Guid contractorId) : 
            base(new SignatureContractorFeature(), ListedDetailedElementFeatureFilterType.equal, new List<object>())
    {
        ((List<object>)FilerValue).Add(contractorId);
    }
}
