/*
 * Wraps one contractor's short listing data for list and detail views and turns feature
 * identifiers into display strings. The public constructor checks the contractor access right,
 * loads short info for the given guid and throws when none is found; the internal constructor
 * wraps data that is already loaded. The full repository contractor is fetched lazily on first
 * ContractorData access. The element type object is created once and shared by all instances.
 * GetFeatureValue is the lookup that the feature classes' identifiers are matched against.
 */
using PrilaDex.DocumentsSystem.Services.Resources;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Contractors;
using Symfonia.Common.Users;
using System;
using System.Collections.Generic;
using System.Drawing;
using PrilaDex;
using PrilaDex.Resources;
using Symfonia.Common.Subjects.Persons;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Klasa z informacjami o kontrahencie
    /// </summary>

    public class ContractorElement : CListedDetailedElement, IListedDetailedElement
    {
        /// <summary>
        /// Opis kontrahenta
        /// </summary>
        /// <param name="contractorGuid">Identyfikator kontrahenta</param>
        public ContractorElement(Guid contractorGuid)
        {
            CResult.Verify(PrilaDex.Tools.SecurityManager.CheckCurrentUserOperationRight(new CIdentifier(FContractors.OperationsGuids.Access)));
            List<ContractorShortListInfo> mContractors = null;
            // Requests short info for just this one guid; only the first returned entry is kept.
            CResult.Verify(ContractorService._GetContractorsShortInfo(out mContractors, null, new SingleElementList<Guid>(contractorGuid)));
            if (mContractors != null && mContractors.Count > 0)
            {
                _contractorShortInfo = mContractors[0];
            }
            else
            {
                // An unknown guid fails construction, so an element built this way always holds
                // short info.
                throw new Exception("Brak kontrahenta o podanym identyfikatorze");
            }
        }

        internal ContractorElement(IContractorShortListInfo contractorShortInfo)
        {
            // Callers must pass non-null info. Identifier and GetFeatureValue dereference it,
            // while only ContractorData and GetPresentationString handle null.
            _contractorShortInfo = contractorShortInfo;
        }

        /// <summary>
        /// Static, so one ContractorElementType instance is shared by every contractor element.
        /// </summary>
        static ContractorElementType _type = null;
        private IRepositoryContractor _contractor;
        private IContractorShortListInfo _contractorShortInfo;

        public IRepositoryContractor ContractorData
        {
            get
            {
                // Loads the full contractor only once. If the load leaves the field null, the next
                // access tries again.
                if (_contractor == null && _contractorShortInfo != null && _contractorShortInfo.Id != null)
                {
                    ContractorService.GetContractor(out _contractor, _contractorShortInfo.Id.GuidId);
                }
                return _contractor;
            }
        }

        #region IListedDetailedElement members

        public override Guid Identifier
        {
            get
            {
                return _contractorShortInfo.Id.GuidId;
            }
        }

        public override IListedDetailedElementType Type
        {
            get
            {
                if (_type == null)
                {
                    _type = new ContractorElementType(false);
                }
                return _type;
            }
        }

        public System.Drawing.Font CustomFont
        {
            get { return null; }
        }

        /// <summary>
        /// Each branch compares the requested guid to one feature class's identifier and returns
        /// that column's text; an unknown guid gives null. The anonymized feature yields
        /// "Anonymized" only when the data implements IAnonymizableContractor with Anonymized true,
        /// and null otherwise, which is what ContractorAnonymizeAction tests.
        /// </summary>
        public string GetFeatureValue(Guid featureId)
        {
            if (ContractorGuidFeature._identifier == featureId)
                return _contractorShortInfo.Id.GuidId.ToString();
            else if (ContractorShortcutFeature._identifier == featureId)
                return _contractorShortInfo.Shortcut;
            else if (ContractorNameFeature._identifier == featureId)
                return _contractorShortInfo.Name;
            else if (ContractorNIPFeature._identifier == featureId)
                return _contractorShortInfo.NIP;
            else if (ContractorNIPUEFeature._identifier == featureId)
                return _contractorShortInfo.NIPUE;
            else if (ContractorREGONFeature._identifier == featureId)
                return _contractorShortInfo.REGON;
            else if (ContractorPESELFeature._identifier == featureId)
                return _contractorShortInfo.PESEL;
            else if (ContractorAgreementToSendFeature._identifier == featureId)
            {
                // A stored true means objection ("Sprzeciw") and false means consent ("Zgoda").
                // With no stored value the text depends on presumed-agreement mode: "Domniemana"
                // when it is on and "Brak" otherwise.
                if (_contractorShortInfo.AgreementToSend.HasValue)
                {
                    if (_contractorShortInfo.AgreementToSend.Value)
                    {
                        return "Sprzeciw";
                    }
                    else
                    {
                        return "Zgoda"; 
                    }
                }
                else
                {
                    if (AgreementService.IsInPresumedAgreementMode())
                    {
                        return "Domniemana"; 
                    }
                    else
                    {
                        return "Brak"; 
                    }
                }
            }
            else if (ContractorAgreementToReceiveFeature._identifier == featureId)
            {
                // Same mapping as for sending, applied to the receive agreement.
                if (_contractorShortInfo.AgreementToReceive.HasValue)
                {
                    if (_contractorShortInfo.AgreementToReceive.Value)
                    {
                        return "Sprzeciw";
                    }
                    else
                    {
                        return "Zgoda";
                    }
                }
                else
                {
                    if (AgreementService.IsInPresumedAgreementMode())
                    {
                        return "Domniemana";
                    }
                    else
                    {
                        return "Brak";
                    }
                }
            }
            else if (ContractorActiveFeature._identifier == featureId)
                return _contractorShortInfo.Active ? PublicTextResource.Yes : PublicTextResource.No;
            else if (ContractorAnonymizedFeature.ID == featureId && _contractorShortInfo is IAnonymizableContractor)
                return (_contractorShortInfo as IAnonymizableContractor)?.Anonymized == true ? "Anonymized" : null;
            else

                return null;
        }

        public override string GetPresentationString()
        {
            // Falls back to the base ToString when no short info is held; otherwise the shortcut
            // is shown.
            if (_contractorShortInfo == null)
                return base.ToString();
            return _contractorShortInfo.Shortcut;
        }

        #endregion

    }
}
