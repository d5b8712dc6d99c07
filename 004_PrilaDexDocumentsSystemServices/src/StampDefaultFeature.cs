/*
 * Yes/no column showing whether a stamp is the default one, which StampElement.GetFeatureValue
 * renders as Yes or No. Its Fixed flag comes straight from the constructor argument.
 */
using System;

using PrilaDex.Resources;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    public class StampDefaultFeature : SimpleYesNoFeature, IListedDetailedElementFeature
    {
        internal readonly static Guid _identifier = new Guid("{14e43492-723d-41b9-a88e-2b26184afae1}");
        private bool _fixed;

        public StampDefaultFeature(bool fixedValue)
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
            get { return PublicTextResource.commonDefault_f; }
        }

        public string Text
        {
            get { return PublicTextResource.commonDefault_f; }
        }
        public string XmlElementName
        {
            get { return "Default"; }
        }
        /// <summary>
        /// Returns the constructor's fixedValue unchanged.
        /// </summary>
        public override bool Fixed
        {
            get { return this._fixed; }
        }

        #endregion

        IListedDetailedElementType IListedDetailedElementFeature.GetElementType() => base.GetElementType();
    }
}
