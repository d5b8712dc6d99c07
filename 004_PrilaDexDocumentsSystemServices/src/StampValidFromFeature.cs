/*
 * Date column for the start of a stamp's validity; StampElement.GetFeatureValue formats
 * ISign.Validfrom with CultureTools.DateTimeFormat for this identifier. It is excluded from
 * search, and its element type is forwarded from the base.
 */
using System;

using PrilaDex.Resources;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    public class StampValidFromFeature : SimpleDateFeature, IListedDetailedElementFeature
    {
        internal readonly static Guid _identifier = new Guid("{528a5542-fa3a-4da2-89c3-c1b47697a2ee}");

        #region IListedDetailedElementFeature Members

        public Guid Identifier
        {
            get { return _identifier; }
        }
        public string FeatureName
        {
            get { return PublicTextResource.commonValidFrom_f; }
        }
        public string Text
        {
            get { return PublicTextResource.commonValidFrom_f; }
        }
        public string XmlElementName
        {
            get { return "ValidFrom"; }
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
