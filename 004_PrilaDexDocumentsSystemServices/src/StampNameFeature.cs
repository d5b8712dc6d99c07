/*
 * Text column for a stamp's name; StampElement.GetFeatureValue returns ISign.Name for this
 * identifier. FeatureName and Text share one localised caption, and the element type is forwarded
 * from the base.
 */
using System;

using PrilaDex.Resources;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    public class StampNameFeature : SimpleTextFeature, IListedDetailedElementFeature
    {
        internal readonly static Guid _identifier = new Guid("{08ae6bbb-7132-49a9-a085-9935048546ac}");

        #region IListedDetailedElementFeature Members

        public Guid Identifier
        {
            get { return _identifier; }
        }
        public string FeatureName
        {
            get { return PublicTextResource.commonName; }
        }
        public string Text
        {
            get { return PublicTextResource.commonName; }
        }
        public string XmlElementName
        {
            get { return "Name"; }
        }
        #endregion

        IListedDetailedElementType IListedDetailedElementFeature.GetElementType() => base.GetElementType();
    }
}
