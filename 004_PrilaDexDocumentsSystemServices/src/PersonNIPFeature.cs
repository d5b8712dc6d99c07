/*
 * Defines the NIP feature as a plain text feature with a fixed identifier. Its display name,
 * caption and XML element name are all the same string, "Nip".
 */
using System;
using PrilaDex.Tools;
using Symfonia.Common.Utils;

namespace PrilaDex.DocumentsSystem.Services
{
    public class PersonNipFeature : SimpleTextFeature, IListedDetailedElementFeature
    {
        /// <summary>
        /// EmployeeElement matches this value in GetFeatureValue to return the person's Nip field.
        /// </summary>
        internal static readonly Guid _identifier = new Guid("25A43B66-64AC-4e0a-AAF2-A23A99C204B5");

        #region IListedDetailedElementFeature Members

        public Guid Identifier
        {
            get { return _identifier; }
        }

        #endregion

        #region IListedCheckableElementFeature Members

        public string FeatureName
        {
            get { return "Nip"; }
        }


        public string Text
        {
            get { return "Nip"; }
        }


        public string XmlElementName
        {
            get { return "Nip"; }
        }

        #endregion
    }
}
