/*
 * Element action that shows the certificate of one selected signature by passing its ISign to
 * SignWizardService.ShowCertificate. The single-element base does not allow an empty selection.
 * The own flag affects only Enabled, and both image properties return null.
 */
using Symfonia.Common.Defs;
using PrilaDex.Tools;
using PrilaDex.Resources;
using System.Collections.Generic;
using System.Drawing;
using Symfonia.Common.Application;

namespace PrilaDex.DocumentsSystem.Services;

public class SignatureShowCertificateAction : BaseSingleNotAllowEmptyAction<SignatureElement>, IListedDetailedElementAction
{
    bool _own;
    public SignatureShowCertificateAction(bool own) : base()
    {
        _own = own;
    }
    #region INamed Members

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

    #endregion

    #region IAction Members

    /// <summary>
    /// Requires the Runned application state and a successful electronic invoices check. Own
    /// signatures then need the foreign-sign access right and contractor signatures need the
    /// contractor-stamps right. Exceptions from these calls are not caught here.
    /// </summary>
    public override bool Enabled
    {
        get
        {
            if (FApplication.State != ApplicationState.Runned) return false;
            bool result = false;
            var invoicesRes = DocumentsSystemParametersService.CheckElectronicInvoicesUsage();
            if (invoicesRes.Success)
            {
                if (_own)
                    result = SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_ForeignSignAccess);
                else
                    result = SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_ContractorStampsManagement);
            }
            return result;
        }
    }

    #endregion

    #region IActionWithButton Members

    public Image ButtonImage
    {
        get { return ContextMenuImage; }
    }

    #endregion

    protected override IResult _Perform(SignatureElement element)
    {
        // The result label is built with nameof(Perform), so it reads
        // "SignatureShowCertificateAction.Perform".
        CResult result = new CResult($"{nameof(SignatureShowCertificateAction)}.{nameof(Perform)}");

        result.Check(SignWizardService.ShowCertificate(element.Sign));
        return result;
    }

    IResult IListedDetailedElementAction.Perform(IList<IListedDetailedElement> elementList)
    {
        return base.Perform(elementList);
    }
}
