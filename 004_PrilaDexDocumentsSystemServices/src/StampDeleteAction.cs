/*
 * Deletes the selected stamps through a single wizard call. It gathers the ISign of each selected
 * StampElement in selection order and hands the whole list to SignWizardService.DeleteStampWizard.
 * It is enabled only when electronic invoices usage is on and the user holds the stamps-management
 * right.
 */
using System.Collections.Generic;
using System.Drawing;

using PrilaDex.DocumentsSystem.Services.Resources;
using PrilaDex.Resources;
using Symfonia.Common.Defs;
using PrilaDex.Tools;

namespace PrilaDex.DocumentsSystem.Services
{
    public class StampDeleteAction : BaseNotAllowEmptyAction<StampElement>, IListedDetailedElementTypeAction, IListedDetailedElementAction
    {
        #region IListedDetailedElementTypeAction Members

        public string Name
        {
            get { return SignTextResource.StampDeleting; }
        }
        public string ButtonName
        {
            get { return PublicTextResource.commonDelete; }
        }

        public Image ContextMenuImage
        {
            get { return PublicImageResource.Delete_16; }
        }
        public Image ButtonImage
        {
            get { return ContextMenuImage; }
        }
        public new bool Enabled
        {
            // Both checks run on every read; because && short-circuits, the right is only queried
            // after the usage check succeeds.
            get { return DocumentsSystemParametersService.CheckElectronicInvoicesUsage().Success && SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_StampsManagement); }
        }
        #endregion

        protected override IResult _Perform(List<StampElement> elements)
        {
            CResult res = new CResult("StampDeleteAction.Perform");

            List<ISign> signs = new List<ISign>();
            foreach (StampElement element in elements)
                signs.Add(element.Sign);
            // The wizard's outcome is merged into res by Check, and res is returned.
            res.Check(SignWizardService.DeleteStampWizard(signs));

            return res;
        }
    }
}
