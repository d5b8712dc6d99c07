/*
 * Defines the last-name feature as a plain text feature with a fixed identifier. Its display name
 * and caption are both the label "Nazwisko". In XML it is written under the element name
 * "LastName".
 */
using System;
using PrilaDex.Tools;
using Symfonia.Common.Utils;

namespace PrilaDex.DocumentsSystem.Services
{
    public class PersonLastNameFeature : SimpleTextFeature, IListedDetailedElementFeature
    {
        /// <summary>
        /// PersonElement and EmployeeElement match this value in GetFeatureValue to return the
        /// surname.
        /// </summary>
        internal static readonly Guid _identifier = new Guid("66b8b864-2933-4816-a152-3949e849e861");

        #region IListedDetailedElementFeature Members

        public Guid Identifier
        {
            get { return _identifier; }
        }

        #endregion

        #region IListedCheckableElementFeature Members

        public string FeatureName
        {
            get { return "Nazwisko"; }
        }


        public string Text
        {
            get { return "Nazwisko"; }
        }


        public string XmlElementName
        {
            get { return "LastName"; }
        }

        #endregion
    }
}
