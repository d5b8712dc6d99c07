/*
 * Flips the active state of the selected stamps. It collects each selected element's ISign and
 * passes the list in one call to SignWizardService.InvertStampActivityWizard. It has no menu
 * image, reuses Name as its button caption, and is enabled only with electronic invoices usage and
 * the stamps-management right.
 */
using System.Collections.Generic;
using System.Drawing;

using PrilaDex.Resources;
using Symfonia.Common.Defs;
using PrilaDex.Tools;

namespace PrilaDex.DocumentsSystem.Services
{
    public class StampInvertActivityAction : BaseNotAllowEmptyAction<StampElement>, IListedDetailedElementAction
    {
        #region IListedDetailedElementTypeAction Members

        public string Name
        {
            get { return PublicTextResource.commonInvertActivity; }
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

        protected override IResult _Perform(List<StampElement> elements)
        {
            CResult res = new CResult("StampInvertActivityAction.Perform");

            List<ISign> signs = new List<ISign>();
            foreach (StampElement element in elements)
                signs.Add(element.Sign);
            // The wizard's outcome is merged into res by Check, and res is returned.
            res.Check(SignWizardService.InvertStampActivityWizard(signs));

            return res;
        }
    }
}
