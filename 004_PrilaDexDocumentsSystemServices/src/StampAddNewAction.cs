/*
 * Toolbar action that starts the add-stamp wizard, choosing the company variant when own is true
 * and the contractor variant otherwise. Enabled is evaluated on each read from the electronic
 * invoices setting and the current user's rights. _Perform passes the stored owner Guid to the
 * matching SignWizardService method and returns the wizard's outcome in its CResult.
 */
using System;
using System.Drawing;

using PrilaDex.DocumentsSystem.Services.Resources;
using PrilaDex.Resources;
using Symfonia.Common.Defs;
using PrilaDex.Tools;

namespace PrilaDex.DocumentsSystem.Services
{
    public class StampAddNewAction : BaseAllowEmptyAction<StampElement>, IListedDetailedElementTypeAction, IListedDetailedElementAction
    {
        private bool _own;
        private Guid _ownerIdentifier;

        public StampAddNewAction(bool own, Guid OwnerIdentifier)
        {
            this._own = own;
            this._ownerIdentifier = OwnerIdentifier;
        }

        #region IListedDetailedElementTypeAction Members

        public string Name
        {
            get { return SignTextResource.StampAddingNew; }
        }
        public string ButtonName
        {
            get { return PublicTextResource.commonAddNew; }
        }

        public Image ContextMenuImage
        {
            get { return PublicImageResource.Add_16; }
        }
        public Image ButtonImage
        {
            get { return ContextMenuImage; }
        }
        /// <summary>
        /// Declared with new, so it hides the base member rather than overriding it; code holding
        /// the object as the base action type sees the base value. It is false whenever the
        /// electronic invoices check fails. Otherwise own needs the stamps-management right, and
        /// foreign needs the contractor stamps-management right.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                bool result = false;
                if (DocumentsSystemParametersService.CheckElectronicInvoicesUsage().Success)
                {
                    if (this._own)
                        result = SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_StampsManagement);
                    else
                        result = SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_ContractorStampsManagement);
                }
                return result;
            }
        }
        #endregion

        /// <summary>
        /// The same owner Guid is passed to either wizard; it is Guid.Empty when none was given at
        /// construction.
        /// </summary>
        protected override IResult _Perform()
        {
            CResult res = new CResult(this.GetType().Name + ".Perform");
            if (this._own)
                res.Check(SignWizardService.AddCompanyStampWizard(this._ownerIdentifier));
            else
                res.Check(SignWizardService.AddContractorStampWizard(this._ownerIdentifier));
            return res;
        }
    }
}
