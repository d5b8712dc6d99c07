/*
 * Wraps one CPerson so it can appear as an element in the listed/detailed framework. The element's
 * identifier is the person's Guid. Its type is one PersonElementType shared by all instances and
 * created on first use. GetFeatureValue answers only the Guid, last-name and first-name features
 * and returns null for any other Guid. The display text is the surname, a space, then the first
 * name, with a base.ToString() fallback when no person is set.
 */
using System;

using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Persons;
using PrilaDex;
using PrilaDex.Resources;
using Symfonia.Common.Users.Crypto;

namespace PrilaDex.DocumentsSystem.Services
{
    public class PersonElement : CListedDetailedElement, IListedDetailedElement
    {
        static PersonElementType _type;
        CPerson _person;

        internal PersonElement(CPerson person)
        {
            _person = person;
        }
     
        public CPerson Person
        {
            get {return _person;}
        }
     
        public override Guid Identifier
        {
            get { return _person.Id.GuidId; }
        }

        public override IListedDetailedElementType Type
        {
            get
            {
                // Static and created on the first Type read, so every PersonElement shares one
                // PersonElementType instance.
                if (_type == null) _type = new PersonElementType();
                return _type;
            }
        }

        public System.Drawing.Font CustomFont
        {
            get { return null; }
        }

        public string GetFeatureValue(Guid featureId)
        {
            if (PersonGuidFeature._identifier == featureId)
                return _person.Id.GuidId.ToString();
            else if (PersonLastNameFeature._identifier == featureId)
                return _person.Surname;
            else if (PersonFirstNameFeature._identifier == featureId)
                return _person.Firstname;
            else
                return null;
        }

        /// <summary>
        /// With surname X and first name Y, the result is "X Y".
        /// </summary>
        public override string GetPresentationString()
        {
            if (_person == null)
                return base.ToString();
            else
                return _person.Surname + " " + _person.Firstname;
        }

    }
}
