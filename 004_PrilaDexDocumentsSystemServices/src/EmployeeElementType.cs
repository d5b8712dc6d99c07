/*
 * Describes employees as one type of entry in the listed/detailed element framework. The
 * constructor leaves both action lists empty and sets up three features: Guid, last name and first
 * name. The read methods go through FEmployees and wrap each CEmployee in an EmployeeElement. The
 * count and full-list methods check the current user's right to access employees first.
 * GetElementsByGuids narrows the query with a Guid "In" condition. Results arrive as a
 * DREnumerable, which is disposed after enumeration. Partial reading is switched off.
 */
using System;
using System.Collections.Generic;

using Symfonia.Common.Defs;
using Symfonia.Common.DAL;

using PrilaDex;
using PrilaDex.Tools;
using PrilaDex.Resources;
using Symfonia.Common.Subjects.Employees;
using static Symfonia.Common.Subjects.DSSubjects;
using Symfonia.Common.Licencing;

namespace PrilaDex.DocumentsSystem.Services
{
    public class EmployeeElementType : IListedDetailedElementType
    {
        /// <summary>
        /// Fixed type identifier. Code that needs to recognise the employee type compares against
        /// this value.
        /// </summary>
        internal static readonly Guid _identifier = new Guid("2BE4934B-3CE3-4dc0-BE19-38CE0F2DBCFB");
        internal static readonly string _xmlElementName = "Employees";

        /// <summary>
        /// No list or element actions are registered. The Features list holds exactly three
        /// entries, in the order added.
        /// </summary>
        public EmployeeElementType(bool chooseMode)
        {
            _listActions = new List<IListedDetailedElementTypeAction>();
            
            _elementActions = new List<IListedDetailedElementAction>();
            
            _features = new List<IListedDetailedElementFeature>();
            _features.Add(new PersonGuidFeature());
            _features.Add(new PersonLastNameFeature());
            _features.Add(new PersonFirstNameFeature());
        }


        public string XmlElementName
        {
            get { return _xmlElementName; }
        }


        public Guid Parent
        {
            // Guid.Empty means this type has no parent. InheritFromParent is false to match.
            get { return Guid.Empty; }
        }

        List<IListedDetailedElementTypeAction> _listActions;
        public List<IListedDetailedElementTypeAction> ListActions
        {
            get { return _listActions; }
        }

        List<IListedDetailedElementAction> _elementActions;
        public List<IListedDetailedElementAction> ElementActions
        {
            get { return _elementActions; }
        }

        List<IListedDetailedElementFeature> _features;
        public List<IListedDetailedElementFeature> Features
        {
            get { return _features; }
        }

        public System.Drawing.Image ListImage
        {
            get
            {
                return PublicImageResource.Employee_16;
            }
        }

        public bool InheritFromParent
        {
            get { return false; }
        }

        public Guid Identifier
        {
            get { return _identifier; }
        }

        public string Name
        {
            get { return Resources.SubjectTextResource.Employees; }
        }

        /// <summary>
        /// Fixed help keywords, one for each view: filter, list, choose one, choose many.
        /// </summary>
        public string HelpKeyWordForFilter
        {
            get
            {
                return "150800";
            }
        }

        public string HelpKeyWordForList
        {
            get
            {
                return "150801";
            }
        }

        public string HelpKeyWordForChooseElement
        {
            get
            {
                return "150802";
            }
        }

        public string HelpKeyWordForChooseElements
        {
            get
            {
                return "150803";
            }
        }

        public IListedDetailedSorter DefaultSorter
        {
            get
            {
                return null;
            }
        }

        public EnableState Enable
        {
            get
            {
                // A new default-constructed EnableState is returned on every read.
                return new  EnableState();
            }
        }

        public bool PartialReadEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// After the access check, the count comes straight from FEmployees.GetEmployeesCount, with
        /// no list loaded. elementsCount stays 0 if the check fails or an exception is caught.
        /// </summary>
        public IResult GetElementsCount(out int elementsCount, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            CResult lResult = new CResult("EmployeeElementType.GetElementsCount");
            
            elementsCount = 0;

            try
            {
                if (lResult.Add(SecurityManager.CheckCurrentUserOperationRight(new CIdentifier(FEmployees.OperationsGuids.Access))).Error) 
                    return lResult;

                if (lResult.Add(FEmployees.GetEmployeesCount(out elementsCount, null, null)).Error)
                    return lResult;
            }
            catch (Exception ex)
            {
                lResult.Add(ex);
            }
            return lResult;
        }

        /// <summary>
        /// elements starts as an empty list, so failures leave callers with an empty list, not
        /// null. Exceptions are recorded in the result instead of thrown.
        /// </summary>
        public IResult GetElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            CResult lResult = new CResult("EmployeeElementType.GetElements");
            
            elements = new List<IListedDetailedElement>();

            try
            {
                if (lResult.Add(SecurityManager.CheckCurrentUserOperationRight(new CIdentifier(FEmployees.OperationsGuids.Access))).Error) 
                    return lResult;

                DREnumerable<CEmployee> employees = null;
                if (lResult.Add(FEmployees.GetEmployees(out employees, -1, null, null, null)).Error)
                    return lResult;

                if (employees != null)
                {
                    // Enumeration happens inside the using block. The DREnumerable is therefore
                    // disposed once all employees are wrapped, and also if wrapping throws partway
                    // through.
                    using (employees)
                    {
                        foreach (CEmployee employee in employees)
                            elements.Add(new EmployeeElement(employee));
                    }
                }
            }
            catch (Exception ex)
            {
                lResult.Add(ex);
            }
            return lResult;
        }

        /// <summary>
        /// Builds a single condition that matches employees whose value in the Guid column of a new
        /// EmployeesDataTable is in guids. The guids list is passed to the condition as given.
        /// Results are wrapped and disposed the same way as in GetElements. Exceptions are caught
        /// and added to the result.
        /// </summary>
        public IResult GetElementsByGuids(out List<IListedDetailedElement> elements, List<Guid> guids)
        {
            CResult lResult = new CResult("EmployeeElementType.GetElementsByGuids");
           
            elements = new List<IListedDetailedElement>();
            try
            {
                DREnumerable<CEmployee> results = null;
                List<ICondition> conds = new List<ICondition>();
                conds.Add(new CCondition(new EmployeesDataTable().GuidColumn, SSOperationType.In, guids));
                if (lResult.Check(FEmployees.GetEmployees(out results, -1, null, conds, null)).Error) return lResult;

                if (results != null)
                {
                    using (results)
                    {
                        foreach (CEmployee employee in results)
                            elements.Add(new EmployeeElement(employee));
                    }
                }
            }
            catch (Exception ex)
            {
                lResult.Add( ex);
            }
            return lResult;
        }

        /// <summary>
        /// Because PartialReadEnabled is false, this only satisfies the interface. It sets elements
        /// to null and returns a fresh result.
        /// </summary>
        public IResult GetPartialElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeature> visibleFeatures, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            elements = null;
            return new CResult("GetPartialElements");
        }


    }
}
