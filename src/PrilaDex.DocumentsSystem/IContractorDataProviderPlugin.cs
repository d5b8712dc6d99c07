using System.Collections.Generic;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// What the contractors service asks of the user interface: choosing and showing contractors,
    /// confirmations and the add-new wizards. The UI module hands its implementation to
    /// ContractorWizardService.Initialize.
    /// </summary>
    public interface IContractorDataProviderPlugin
    {
        IResult GetContractorsFromUI(out List<IRepositoryContractor> contractors, List<IListedDetailedElementFeatureGroupValue> filters, bool singleOnly, bool previewFilter, IRepositoryContractor initialDataToAddAction);
        IResult ShowContractorsFromUI(List<IListedDetailedElementFeatureGroupValue> filters, bool previewFilter, bool allowUserFilters, bool allowUserFilterEdit);
        IResult ConfirmDelete(bool multiple, out bool delete);
        IResult ProvideAddNewContractor(IRepositoryContractor optionalInitialData, out IRepositoryContractor addedContractor);
        IResult ProvideAddNewAgreement(IRepositoryContractor contractor);
        IResult ConfirmInvertActivity(bool multiple, out bool confirmed);
        IResult ConfirmAgreeRemoveAll(out bool confirmed);
        IResult ConfirmAgreeRemove(bool multiple, out bool confirmed);
    }
}
