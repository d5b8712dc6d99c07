/*
 * Yes/no column reporting whether a stamp is active. StampElement.GetFeatureValue matches its
 * identifier and renders Yes or No. It is excluded from search, and its element type comes from
 * the base class through an explicit interface member.
 */
using System;

using PrilaDex.Resources;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    public class StampActiveFeature : SimpleYesNoFeature, IListedDetailedElementFeature
    {
        internal readonly static Guid _identifier = new Guid("{6a0ec726-b0df-4da7-a335-5600b9b1c8b3}");
        private bool _fixed;

        public StampActiveFeature(bool fixedValue)
        {
            this._fixed = fixedValue;
        }


        #region IListedDetailedElementFeature Members

        public Guid Identifier
        {
            get { return _identifier; }
        }

        public string FeatureName
        {
            get { return PublicTextResource.commonActive_f; }
        }

        public string Text
        {
            get { return PublicTextResource.commonActive_f; }
        }
        public string XmlElementName
        {
            get { return "Active"; }
        }

        public override bool Searchable
        {
            get { return false; }
        }

        #endregion

        /// <summary>
        /// Explicit interface member that forwards to the base, so callers through the interface
        /// get the base's element type.
        /// </summary>
        IListedDetailedElementType IListedDetailedElementFeature.GetElementType() => base.GetElementType();
    }
}
