/*
 * Defines the first-name feature as a plain text feature with a fixed identifier. Its display name
 * and caption are both the same label, "Imię". In XML it is written under the element name
 * "FirstName".
 */
using System;
using PrilaDex.Tools;
using Symfonia.Common.Utils;

namespace PrilaDex.DocumentsSystem.Services
{
    public class PersonFirstNameFeature : SimpleTextFeature, IListedDetailedElementFeature
    {
        /// <summary>
        /// PersonElement and EmployeeElement match this value in GetFeatureValue to return the
        /// first name.
        /// </summary>
        internal static readonly Guid _identifier = new Guid("6bb67147-a12d-48e7-b7d7-8a604a30939e");

        #region IListedDetailedElementFeature Members

        public Guid Identifier
        {
            get { return _identifier; }
        }

        #endregion

        #region IListedCheckableElementFeature Members

        public string FeatureName
        {
            get { return "Imię"; }
        }


        public string Text
        {
            get { return "Imię"; }
        }


        public string XmlElementName
        {
            get { return "FirstName"; }
        }

        #endregion
    }
}
