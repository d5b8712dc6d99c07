/*
 * Defines the Guid feature on top of the hidden, non-searchable text base. It marks the feature as
 * fixed and not filterable. The label is "Guid", and in XML it is written under the element name
 * "GUID".
 */
using System;
using PrilaDex.Tools;
using Symfonia.Common.Utils;

namespace PrilaDex.DocumentsSystem.Services
{
    public class PersonGuidFeature : SimpleHiddenNonSearchableTextFeature, IListedDetailedElementFeature
    {
        /// <summary>
        /// Element classes match this value to return the record's Guid as a string.
        /// </summary>
        internal static readonly Guid _identifier = new Guid("f243abee-dfc3-4f90-a465-8abf38a66859");


        #region IListedDetailedElementFeature Members

        public Guid Identifier
        {
            get { return _identifier; }
        }

        #endregion

        #region IListedCheckableElementFeature Members

        public string FeatureName
        {
            get { return "Guid"; }
        }


        public string Text
        {
            get { return "Guid"; }
        }


        public string XmlElementName
        {
            get { return "GUID"; }
        }

        /// <summary>
        /// These overrides replace the base values so that the feature is always fixed and cannot
        /// be used as a filter.
        /// </summary>
        public override bool Fixed
        {
            get
            {
                return true;
            }
        }

        public override bool Filterable
        {
            get
            {
                return false;
            }
        }

        #endregion
    }
}
