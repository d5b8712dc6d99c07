/*
 * Wraps one CEmployee so it can appear as an element in the listed/detailed framework. The
 * element's identifier is the employee's Guid. Its type is one EmployeeElementType shared by all
 * instances and created on first use. Feature values are looked up by feature Guid and read from
 * the employee's person data. The display text is built as the surname, a space, then the first
 * name.
 */
using System;

using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Employees;
using PrilaDex;
using PrilaDex.Resources;
using Symfonia.Common.Users.Crypto;

namespace PrilaDex.DocumentsSystem.Services
{
    public class EmployeeElement : CListedDetailedElement, IListedDetailedElement
    {
        static EmployeeElementType _type;
        CEmployee _employee;

        internal EmployeeElement(CEmployee emp)
        {
            _employee = emp;
        }
     
        public CEmployee Employee
        {
            get {return _employee;}
        }
     
        public override Guid Identifier
        {
            get { return _employee.Id.GuidId; }
        }

        public override IListedDetailedElementType Type
        {
            get
            {
                // Static, so every EmployeeElement returns the same type object. It is built with
                // chooseMode false the first time any instance reads Type.
                if (_type == null) _type = new EmployeeElementType(false);
                return _type;
            }
        }

        public System.Drawing.Font CustomFont
        {
            get { return null; }
        }

        /// <summary>
        /// Compares featureId against each feature's identifier in turn and returns the matching
        /// person field. Any Guid not listed, including Guid.Empty, gives null.
        /// </summary>
        public string GetFeatureValue(Guid featureId)
        {
            if (PersonGuidFeature._identifier == featureId)
                return _employee.Id.GuidId.ToString();
            else if (PersonLastNameFeature._identifier == featureId)
                return _employee.Person.Surname;
            else if (PersonFirstNameFeature._identifier == featureId)
                return _employee.Person.Firstname;
            else if (PersonSecondNameFeature._identifier == featureId)
                return _employee.Person.SecondName;
            else if (PersonNipFeature._identifier == featureId)
                    return _employee.Person.Nip;
            else
                return null;
        }

        /// <summary>
        /// With surname X and first name Y, the result is "X Y". When no employee is set, it falls
        /// back to base.ToString().
        /// </summary>
        public override string GetPresentationString()
        {
            if (_employee == null)
                return base.ToString();
            else
                return _employee.Person.Surname + " " + _employee.Person.Firstname;
        }

    }
}
