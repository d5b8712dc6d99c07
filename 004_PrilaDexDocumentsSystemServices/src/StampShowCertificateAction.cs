/*
 * Shows the certificate of one selected stamp through SignWizardService.ShowCertificate and
 * returns the outcome in a CResult. It acts on a single element and has no image.
 */
using System.Drawing;

using PrilaDex.Resources;
using Symfonia.Common.Defs;
using PrilaDex.Tools;

namespace PrilaDex.DocumentsSystem.Services
{
    public class StampShowCertificateAction : BaseSingleNotAllowEmptyAction<StampElement>, IListedDetailedElementAction
    {
        #region IListedDetailedElementTypeAction Members

        public string Name
        {
            get { return PublicTextResource.commonShowCertificate; }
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
            // Unlike the other stamp actions, this one tests the right through
            // CheckCurrentUserOperationRight and its Success flag rather than
            // GetCurrentUserOperationRight.
            get { return DocumentsSystemParametersService.CheckElectronicInvoicesUsage().Success && SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_StampsManagement).Success; }
        }
        #endregion

        protected override IResult _Perform(StampElement element)
        {
            CResult res = new CResult("StampShowCertificateAction.Perform");

            res.Check(SignWizardService.ShowCertificate(element.Sign));

            return res;
        }
    }
}
