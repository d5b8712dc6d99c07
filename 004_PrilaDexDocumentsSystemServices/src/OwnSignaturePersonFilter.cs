/*
 * Prebuilt equality filters for own signatures: the first matches a person id, the second requires
 * the default flag to equal true, and the third requires the active flag to equal true.
 */
using System;
using System.Collections.Generic;
using PrilaDex;

namespace PrilaDex.DocumentsSystem.Services
{

    public class OwnSignaturePersonFilter : BaseListedDetailedElementFeatureFilterValue
    {
        public OwnSignaturePersonFilter(Guid personId) :
        base(new SignaturePersonFeature(true), ListedDetailedElementFeatureFilterType.equal, new List<object>())
        {
            // The base receives an empty value list, and the person id is then added as its only
            // value.
            FilerValue.Add(personId);
        }

    }

    public class OwnDefaultSignaturePersonFilter : BaseListedDetailedElementFeatureFilterValue
    {
        /// <summary>
        /// fixedValue configures the feature only; the compared value is always true.
        /// </summary>
        public OwnDefaultSignaturePersonFilter(bool fixedValue) :
        base(new SignatureDefaultFeature(fixedValue), ListedDetailedElementFeatureFilterType.equal, new List<object>() { true })
        {
        }

    }

    public class OwnActiveSignatureFilter : BaseListedDetailedElementFeatureFilterValue
    {
        public OwnActiveSignatureFilter(bool fixedValue) :
        base(new SignatureActiveFeature(fixedValue), ListedDetailedElementFeatureFilterType.equal, new List<object>() { true })
        {
        }

    }
    
}
