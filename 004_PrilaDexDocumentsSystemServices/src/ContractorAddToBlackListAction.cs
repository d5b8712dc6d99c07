/*
 * Describes a list/detail action on contractor elements. Its label comes from a public text
 * resource and it is always enabled. Both image properties resolve to null, so neither the button
 * nor the context menu shows an icon. Its work is handed to the contractor wizard service, and
 * that call's result is collected into a result named after the action.
 */
using PrilaDex.DocumentsSystem.Services.Resources;
using Symfonia.Common.Defs;
using System.Collections.Generic;
using System.Drawing;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Akcja dodająca kontrajenta do czarnej listy (lub odwrotnie)
    /// </summary>
    public class ContractorAddToBlackListAction : BaseNotAllowEmptyAction<ContractorElement>, IListedDetailedElementAction
    {
        #region IListedDetailedElementAction members

        public Image ButtonImage { get { return ContextMenuImage; } }

        public string Name { get { return PrilaDex.Resources.PublicTextResource.ContractorAddToBlackList; } }

        public string ButtonName { get { return Name; } }

        public Image ContextMenuImage { get { return null; } }

        public override bool Enabled { get { return true; } }

        protected override IResult _Perform(List<ContractorElement> contractors)
        {
            CResult result = new CResult("ContractorAddToBlackListAction.Perform");
            List<IRepositoryContractor> mContractorsToModify = new List<IRepositoryContractor>();
            result.Add(ContractorWizardService.InvertActivityWizard(mContractorsToModify));
            return result;
        }

        #endregion  

    }
}
