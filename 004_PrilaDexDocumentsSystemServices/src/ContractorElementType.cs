/*
 * Describes contractors as one type of entry in the listed/detailed element framework. The
 * constructor builds three lists: type-level actions, per-element actions, and features (the
 * columns). Two settings change what goes into those lists: choose mode and the configured product
 * line. The three read methods all follow the same path. Each first checks the current user's
 * right to access contractors. It then asks ContractorService for short contractor info and wraps
 * each record in a ContractorElement. Partial reading is switched off, so GetPartialElements does
 * no work.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Resources;
using Symfonia.Common.Subjects.Contractors;
using PrilaDex.Tools;
using Symfonia.Common.Defs;
using PrilaDex.Constants;

namespace PrilaDex.DocumentsSystem.Services
{
    public class ContractorElementType : IListedDetailedElementType
    {
        /// <summary>
        /// Type identifier taken from the global constants. Other code can compare against it
        /// without creating an instance.
        /// </summary>
        internal static readonly Guid _identifier = GlobalElementTypeIdentifier.Contractor;
        internal static readonly string _xmlElementName = "Subjects";

        public ContractorElementType(bool fixedAgreement)
            : this(fixedAgreement, false)
        {
        }

        public ContractorElementType(bool fixedAgreement, bool chooseMode)
            : this(fixedAgreement, chooseMode, null)
        {
        }

        /// <summary>
        /// The add-new action always comes first and the delete action is always present. In choose
        /// mode, the add-agreement and anonymize actions are left out, so the list holds only
        /// add-new and delete. initialDataToAddAction is handed to the add-new action as its
        /// initial data. The shorter constructors pass null here.
        /// </summary>
        public ContractorElementType(bool fixedAgreement, bool chooseMode, IRepositoryContractor initialDataToAddAction)
        {
            _listActions = new List<IListedDetailedElementTypeAction>();
            ContractorAddNewAction action = new ContractorAddNewAction();
            action.initialData = initialDataToAddAction;
            _listActions.Add(action);
            if(!chooseMode)
                _listActions.Add(new ContractorAddNewAgreementAction());
            _listActions.Add(new ContractorDeleteAction());
            // The anonymize action is added only when both conditions hold: choose mode is off and
            // the configured product line equals the one value tested here.
            if (!chooseMode && Symfonia.Common.Defs.FConfig.ConfigurationProductLine == Symfonia.Common.Defs.EConfigurationProductLine.FinManager)
            {
                _listActions.Add(new ContractorAnonymizeAction());
            }

            // Per-element actions are the same in every mode.
            _elementActions = new List<IListedDetailedElementAction>();
            _elementActions.Add(new ContractorInvertActivityAction());
            _elementActions.Add(new ContractorRemoveAgree());
                        
            // The features list always holds the same ten features in this order. The anonymized
            // feature is added after them, under the same product-line test as the anonymize
            // action. Unlike that action, it does not depend on choose mode.
            _features = new List<IListedDetailedElementFeature>();
            _features.Add(new ContractorGuidFeature());
            _features.Add(new ContractorShortcutFeature());
            _features.Add(new ContractorNameFeature());
            _features.Add(new ContractorNIPFeature());
			_features.Add(new ContractorNIPUEFeature());
            _features.Add(new ContractorREGONFeature());
            _features.Add(new ContractorPESELFeature());
            _features.Add(new ContractorAgreementToSendFeature());
            _features.Add(new ContractorAgreementToReceiveFeature());
            _features.Add(new ContractorActiveFeature());
            if (Symfonia.Common.Defs.FConfig.ConfigurationProductLine == Symfonia.Common.Defs.EConfigurationProductLine.FinManager)
                _features.Add(new ContractorAnonymizedFeature());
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
                return PublicImageResource.Contractor_16;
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
            get { return Resources.SubjectTextResource.Contractors; }
        }

        /// <summary>
        /// Fixed help keywords, one for each view: filter, list, choose one, choose many.
        /// </summary>
        public string HelpKeyWordForFilter
        {
            get
            {
                return "150306";
            }
        }

        public string HelpKeyWordForList
        {
            get
            {
                return "150121";
            }
        }

        public string HelpKeyWordForChooseElement
        {
            get
            {
                return "150601";
            }
        }

        public string HelpKeyWordForChooseElements
        {
            get
            {
                return "150602";
            }
        }

        public IListedDetailedSorter DefaultSorter
        {
            get
            {
                // No default sorter is supplied, so callers get null.
                return null;
            }
        }

        public  EnableState Enable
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
        /// The count is found by loading the whole filtered short-info list and taking its Count.
        /// If the access check or the service call fails, the method returns early with
        /// elementsCount still 0. The same happens when the service returns a null list. Exceptions
        /// are recorded in the result instead of being thrown.
        /// </summary>
        public IResult GetElementsCount(out int elementsCount, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            CResult lResult = new CResult("ContractorElementType.GetElementsCount");

            elementsCount = 0;

            try
            {
                // Checked before any data is read. A user without the access right gets an error
                // result and no data.
                if (lResult.Add(SecurityManager.CheckCurrentUserOperationRight(new CIdentifier(FContractors.OperationsGuids.Access))).Error)
                    return lResult;

                List<ContractorShortListInfo> elements = null;
                if (lResult.Add(ContractorService._GetContractorsShortInfo(out elements, filters, null)).Error)
                    return lResult;

                if (elements != null) elementsCount = elements.Count;
            }
            catch (Exception ex)
            {
                lResult.Add(ex);
            }
            return lResult;
        }
        /// <summary>
        /// elements is set to an empty list before anything else runs. Callers therefore get an
        /// empty list, never null, on an access failure, a service error or an exception. The guid
        /// list passed to the service is null, so only filters narrow the query.
        /// </summary>
        public IResult GetElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            CResult lResult = new CResult("ContractorElementType.GetElements");

            elements = new List<IListedDetailedElement>();

            try
            {
                if (lResult.Add(SecurityManager.CheckCurrentUserOperationRight(new CIdentifier(FContractors.OperationsGuids.Access))).Error)
                    return lResult;

                List<ContractorShortListInfo> list = null;

                if (lResult.Add(ContractorService._GetContractorsShortInfo(out list, filters, null)).Error)
                    return lResult;

                if (list != null)
                {
                    foreach (ContractorShortListInfo info in list)
                    {
                        elements.Add(new ContractorElement(info));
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
        /// If guids is null or empty, the service is never called. list stays null, and the method
        /// returns an empty elements list with no error. For example, passing an empty list gives
        /// zero elements without a query.
        /// </summary>
        public IResult GetElementsByGuids(out List<IListedDetailedElement> elements, List<Guid> guids)
        {
            CResult lResult = new CResult("ContractorElementType.GetElementsByGuids");

            elements = new List<IListedDetailedElement>();
            try
            {
                if (lResult.Add(SecurityManager.CheckCurrentUserOperationRight(new CIdentifier(FContractors.OperationsGuids.Access))).Error)
                    return lResult;

                List<ContractorShortListInfo> list = null;

                if (guids != null && guids.Count > 0)
                {     
                    // Filters are null here, so the selection is made by the guid list alone.
                    if (lResult.Add(ContractorService._GetContractorsShortInfo(out list, null, guids)).Error)
                        return lResult;
                }

                if (list != null)
                {
                    foreach (ContractorShortListInfo info in list)
                    {
                        elements.Add(new ContractorElement(info));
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
        /// Because PartialReadEnabled is false, this only satisfies the interface. It sets elements
        /// to null, not an empty list, and returns a fresh result.
        /// </summary>
        public IResult GetPartialElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeature> visibleFeatures, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            elements = null;
            return new CResult("GetPartialElements");
        }


    }
}
