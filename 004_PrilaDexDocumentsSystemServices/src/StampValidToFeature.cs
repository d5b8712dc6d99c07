/*
 * Date column for the end of a stamp's validity; StampElement.GetFeatureValue formats
 * ISign.Validto with CultureTools.DateTimeFormat for this identifier. It is excluded from search,
 * and its element type is forwarded from the base.
 */
using System;

using PrilaDex.Resources;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    public class StampValidToFeature : SimpleDateFeature, IListedDetailedElementFeature
    {
        internal readonly static Guid _identifier = new Guid("{2f08a9ed-acca-438e-846e-5ef005184b42}");

        #region IListedDetailedElementFeature Members

        public Guid Identifier
        {
            get { return _identifier; }
        }
        public string FeatureName
        {
            get { return PublicTextResource.commonValidTo_f; }
        }
        public string Text
        {
            get { return PublicTextResource.commonValidTo_f; }
        }
        public string XmlElementName
        {
            get { return "ValidTo"; }
        }
        /// <summary>
        /// Overrides the base so this date is not offered for searching.
        /// </summary>
        public override bool Searchable
        {
            get { return false; }
        }
        #endregion

        IListedDetailedElementType IListedDetailedElementFeature.GetElementType() => base.GetElementType();
    }
}
