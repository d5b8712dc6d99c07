/*
 * Marks one selected stamp as the default by passing its ISign to
 * SignWizardService.SetAsDefaultWizard and returning the wizard's outcome in a CResult. It acts on
 * a single element, shows no image, and is enabled only with electronic invoices usage and the
 * stamps-management right.
 */
using System.Drawing;

using PrilaDex.Resources;
using Symfonia.Common.Defs;
using PrilaDex.Tools;

namespace PrilaDex.DocumentsSystem.Services
{
    public class StampSetAsDefaultAction : BaseSingleNotAllowEmptyAction<StampElement>, IListedDetailedElementAction
    {
        #region IListedDetailedElementTypeAction Members

        public string Name
        {
            get { return PublicTextResource.commonSetAsDefault_f; }
        }
        public string ButtonName
        {
            get { return Name; }
        }

        public Image ContextMenuImage
        {
            get { return null; }
        }
        public Image ButtonImage
        {
            get { return ContextMenuImage; }
        }
        public new bool Enabled
        {
            // && short-circuits, so the right is queried only after the usage check succeeds.
            get { return DocumentsSystemParametersService.CheckElectronicInvoicesUsage().Success && SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_StampsManagement); }
        }
        #endregion

        protected override IResult _Perform(StampElement element)
        {
            CResult res = new CResult("StampSetAsDefaultAction.Perform");

            res.Check(SignWizardService.SetAsDefaultWizard(element.Sign));

            return res;
        }
    }
}
