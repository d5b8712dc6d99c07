/*
 * Hidden, non-searchable text feature for a stamp's owner name, plus two equality filters. The
 * first filter selects stamps by contractor Guid, and the second keeps only stamps whose active
 * flag equals true. StampElement.GetFeatureValue returns ISign.OwnerName for this feature's
 * identifier.
 */
using System;
using System.Collections.Generic;

using PrilaDex.Resources;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    public class StampContractorFeature : SimpleHiddenNonSearchableTextFeature, IListedDetailedElementFeature
    {
        internal readonly static Guid _identifier = new Guid("{8BACCCB8-C09E-440b-A703-868177B82F99}");

       /// <summary>
       /// Always set to true by the only constructor, so Fixed reports true for every instance.
       /// </summary>
       private bool _fixed;

        public StampContractorFeature()
        {
            this._fixed = true;
        }
        #region IListedDetailedElementFeature Members

        public Guid Identifier
        {
            get { return _identifier; }
        }

        public string FeatureName
        {
            get { return PublicTextResource.commonOwner; }
        }
        public string Text
        {
            get { return PublicTextResource.commonOwner; }
        }

        public string XmlElementName
        {
            get { return "Contractor"; }
        }

        public override bool Fixed
        {
            get { return this._fixed; }
        }
        #endregion

        IListedDetailedElementType IListedDetailedElementFeature.GetElementType() => base.GetElementType();
    }

    public class ForeignStampContractorFilter : BaseListedDetailedElementFeatureFilterValue
    {
        public ForeignStampContractorFilter(Guid contractorId)
            : base(new StampContractorFeature(), ListedDetailedElementFeatureFilterType.equal, new List<object>())
        {
            // The value list starts empty and receives the contractor id as its only value.
            FilerValue.Add(contractorId);
        }
    }
    public class OwnActiveStampFilter : BaseListedDetailedElementFeatureFilterValue
    {
        /// <summary>
        /// fixedValue configures the active feature; the compared value is always true.
        /// </summary>
        public OwnActiveStampFilter(bool fixedValue) :
        base(new StampActiveFeature(fixedValue), ListedDetailedElementFeatureFilterType.equal, new List<object>() { true })
        {
        }
    }
}
