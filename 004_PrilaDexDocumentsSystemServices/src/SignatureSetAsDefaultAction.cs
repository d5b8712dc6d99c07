/*
 * Element action that makes one selected signature the default by passing its ISign to
 * SetAsDefaultWizard. Its single-element base does not allow an empty selection. The own flag
 * affects only Enabled and is not used in _Perform.
 */
using Symfonia.Common.Defs;
using PrilaDex.Tools;
using PrilaDex.Resources;
using System.Collections.Generic;
using System.Drawing;
using Symfonia.Common.Application;

namespace PrilaDex.DocumentsSystem.Services;

public class SignatureSetAsDefaultAction : BaseSingleNotAllowEmptyAction<SignatureElement>, IListedDetailedElementAction
{
    bool _own;
    public SignatureSetAsDefaultAction(bool own) : base()
    {
        _own = own;
    }
    #region INamed Members

    public string Name
    {
        get { return PublicTextResource.commonSetAsDefault; }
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

    /// <summary>
    /// Requires the Runned application state and a successful electronic invoices check. The flag
    /// then chooses the right: foreign-sign access for own signatures, contractor-stamps management
    /// otherwise. Exceptions from these calls are not caught here.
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

    #region IActionWithButton Members

    public Image ButtonImage
    {
        get { return ContextMenuImage; }
    }

    #endregion

    /// <summary>
    /// The single-element base hands over just one element, so exactly one sign goes to the wizard.
    /// </summary>
    protected override IResult _Perform(SignatureElement element)
    {
        CResult result = new CResult($"{nameof(SignatureSetAsDefaultAction)}.{nameof(Perform)}");

        result.Check(SignWizardService.SetAsDefaultWizard(element.Sign));
        return result;
    }

    IResult IListedDetailedElementAction.Perform(IList<IListedDetailedElement> elementList)
    {
        return base.Perform(elementList);
    }
}
