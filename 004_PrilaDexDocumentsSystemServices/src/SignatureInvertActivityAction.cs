/*
 * Element action that switches the active state of the selected signatures. It passes their ISign
 * objects, in selection order, to one InvertSignatureActivityWizard call. It needs a non-empty
 * selection and, unlike the add and delete actions, is offered only as an element action.
 */
using Symfonia.Common.Defs;
using PrilaDex.Tools;
using PrilaDex.Resources;
using System.Collections.Generic;
using System.Drawing;
using Symfonia.Common.Application;

namespace PrilaDex.DocumentsSystem.Services;

public class SignatureInvertActivityAction : BaseNotAllowEmptyAction<SignatureElement>, IListedDetailedElementAction
{
    bool _own;
    public SignatureInvertActivityAction(bool own) : base()
    {
        _own = own;
    }
    #region INamed Members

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
        // There is no context menu image, and ButtonImage returns this value, so the button has no
        // image either.
        get { return null; }
    }

    /// <summary>
    /// Requires the Runned state and a successful electronic invoices check. It then needs the
    /// foreign-sign access right for own signatures or the contractor-stamps right for contractor
    /// signatures. Exceptions are not caught here.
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

    protected override IResult _Perform(List<SignatureElement> elements)
    {
        CResult result = new CResult($"{nameof(SignatureInvertActivityAction)}.{nameof(Perform)}");

        List<ISign> signs = new List<ISign>();
        foreach (SignatureElement element in elements)
            signs.Add(element.Sign);

        result.Check(SignWizardService.InvertSignatureActivityWizard(signs));
        return result;
    }

    IResult IListedDetailedElementAction.Perform(IList<IListedDetailedElement> elementList)
    {
        return base.Perform(elementList);
    }
}
