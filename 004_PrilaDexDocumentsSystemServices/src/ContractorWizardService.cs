/*
 * Static wizard entry points for contractors. Each method checks that a data-provider plug-in was
 * stored through Initialize. Most then check the current user's right and ask the plug-in for
 * confirmation before handing the work to ContractorService, CoordinationService or the plug-in
 * itself. Every failure, including the exception thrown by CheckInitialized, is added to a
 * CResult, which the method returns instead of throwing.
 */
using PrilaDex.Tools;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Contractors;
using System;
using System.Collections.Generic;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Kreator obsługuje dialogi do zatwierdzenia operacji podczas jej wykonywania oraz procedury wyszukiwania i dodawania kontrahentów.
    /// </summary>
    public static class ContractorWizardService
    {
        private static IContractorDataProviderPlugin _contractorDataProvider;

        /// <summary>
        /// Only the first non-null provider is kept. A null argument leaves the field open for a
        /// later call.
        /// </summary>
        public static void Initialize(IContractorDataProviderPlugin contractorDataProviderPlugin)
        {
            if (_contractorDataProvider == null)
                _contractorDataProvider = contractorDataProviderPlugin;
        }

        /// <summary>
        /// Throws when Initialize has not stored a provider. Each caller catches the exception, so
        /// it surfaces as an error in that caller's result.
        /// </summary>
        private static void CheckInitialized()
        {
            if (_contractorDataProvider == null)
                throw new Exception("ContractorWizardService: GUI nie zainicjowane!");
        }

        /// <summary>
        /// Hands the contractor picker to the plug-in, along with the filters, the single-selection
        /// flag and optional initial data for an add action. The plug-in fills contractors.
        /// </summary>
        public static IResult GetContractorsFromUI(out List<IRepositoryContractor> contractors, List<PrilaDex.IListedDetailedElementFeatureGroupValue> filters, bool singleOnly, bool previewFilter, IRepositoryContractor initialDataToAddAction)
        {
            CResult result = new CResult("ContractorWizardService.GetContractorsFromUI");
            // Set to an empty list so that callers get a non-null list when CheckInitialized
            // throws before the plug-in runs.
            contractors = new List<IRepositoryContractor>();
            try
            {
                CheckInitialized();

                result.Add(_contractorDataProvider.GetContractorsFromUI(out contractors, filters, singleOnly, previewFilter, initialDataToAddAction));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        public static IResult ShowContractorsFromUI(List<PrilaDex.IListedDetailedElementFeatureGroupValue> filters, bool previewFilter, bool allowUserFilters, bool allowUserFilterEdit)
        {
            CResult result = new CResult("ContractorWizardService.ShowContractorsFromUI");
            try
            {
                CheckInitialized();

                result.Add(_contractorDataProvider.ShowContractorsFromUI(filters, previewFilter, allowUserFilters, allowUserFilterEdit));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        public static IResult DeleteContractorsWizard(List<IRepositoryContractor> elements)
        {
            CResult result = new CResult("ContractorWizardService.DeleteContractorsWizard");
            try
            {
                // The remove right is checked before initialization, so a missing right is
                // reported even when no provider is stored.
                if (result.Check(SecurityManager.CheckCurrentUserOperationRight(new CIdentifier(FContractors.OperationsGuids.Remove))).Error) return result;
                CheckInitialized();

                bool doit = false;
                // An error or a declined dialog (doit false) ends the call before any contractor
                // is deleted. The dialog uses plural wording for more than one element.
                if (result.Check(_contractorDataProvider.ConfirmDelete((elements.Count > 1), out doit)).Error || !doit) return result;

                result.Check(ContractorService.DeleteContractors(elements));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// addedContractor stays null unless the plug-in provides one. The edit right is checked
        /// before anything else.
        /// </summary>
        public static IResult AddNewContractorWizard(IRepositoryContractor optionalInitialData, out IRepositoryContractor addedContractor)
        {
            CResult result = new CResult("ContractorWizardService.AddNewContractorWizard");
            addedContractor = null;
            try
            {
                if (result.Add(SecurityManager.CheckCurrentUserOperationRight(new CIdentifier(FContractors.OperationsGuids.Edit))).Error) return result;
                CheckInitialized();

                if (result.Add(_contractorDataProvider.ProvideAddNewContractor(optionalInitialData, out addedContractor)).Error) return result;
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        public static IResult AddNewContractorAgreementWizard(IRepositoryContractor element)
        {
            CResult result = new CResult("ContractorWizardService.AddNewContractorAgreementWizard");
            try
            {
                if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsManagement)).Error) return result;
                CheckInitialized();

                if (result.Add(_contractorDataProvider.ProvideAddNewAgreement(element)).Error) return result;
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        public static IResult InvertActivityWizard(List<IRepositoryContractor> elements)
        {
            CResult result = new CResult("ContractorWizardService.InvertActivityWizard");
            try
            {
                CheckInitialized();

                bool doit = false;
                // Activity is inverted only when the dialog returns no error and the user agrees.
                if (result.Add(_contractorDataProvider.ConfirmInvertActivity((elements.Count > 1), out doit)).Error) return result;

                if (doit)
                {
                    result.Add(ContractorService.InvertActivity(elements));
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        public static IResult RemoveAllContractorsAgrees()
        {
            CResult result = new CResult("ContractorWizardService.RemoveAllContractorsAgrees");
            try
            {
                // After the import right and the confirmation, RemoveCoordinations is called with
                // no arguments. A declined dialog returns without removing anything.
                if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsImport)).Error) return result;
                CheckInitialized();

                bool doit = false;
                if (result.Add(_contractorDataProvider.ConfirmAgreeRemoveAll(out doit)).Error || !doit) return result;

                if (result.Add(CoordinationService.RemoveCoordinations()).Error) return result;
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        public static IResult RemoveContractorsAgrees(List<Guid> contractorIdentifiers)
        {
            CResult result = new CResult("ContractorWizardService.RemoveContractorsAgrees");
            try
            {
                if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_RemoveContractorAlignment)).Error) return result;
                CheckInitialized();

                bool doit = false;
                // The dialog uses plural wording when more than one contractor is given, and a
                // decline returns before any removal.
                if (result.Add(_contractorDataProvider.ConfirmAgreeRemove((contractorIdentifiers.Count > 1), out doit)).Error || !doit) return result;

                // Contractors are processed in list order. The loop stops at the first failed
                // removal, leaving the later contractors untouched.
                foreach (Guid contractorIdentifier in contractorIdentifiers)
                    if (result.Add(CoordinationService.RemoveCoordinations(contractorIdentifier)).Error) return result;
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
    }
}
