/*
 * Defines the second-name feature as a plain text feature with a fixed identifier. Its display
 * name and caption are both the label "drugie imię". In XML it is written under the element name
 * "SecondName".
 */
using System;
using PrilaDex.Tools;
using Symfonia.Common.Utils;

namespace PrilaDex.DocumentsSystem.Services
{
    public class PersonSecondNameFeature : SimpleTextFeature, IListedDetailedElementFeature
    {
        /// <summary>
        /// EmployeeElement matches this value in GetFeatureValue to return the person's SecondName
        /// field.
        /// </summary>
        internal static readonly Guid _identifier = new Guid("8150AEDE-4874-4583-96BE-C30CF7E89B63");
        #region IListedDetailedElementFeature Members

        public Guid Identifier
        {
            get { return _identifier; }
        }

        #endregion

        #region IListedCheckableElementFeature Members

        public string FeatureName
        {
            get { return "drugie imię"; }
        }


        public string Text
        {
            get { return "drugie imię"; }
        }


        public string XmlElementName
        {
            get { return "SecondName"; }
        }

        #endregion
    }
}
