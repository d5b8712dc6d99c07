/*
 * Action that deletes the selected signatures. It collects the ISign behind each SignatureElement
 * and passes the whole list to one DeleteSignatureWizard call. Its base does not allow an empty
 * selection. It is offered as a list action and as an element action, and both explicit interface
 * members forward to the base Perform overloads.
 */
using Symfonia.Common.Defs;
using PrilaDex.Tools;
using PrilaDex.Resources;
using System.Collections.Generic;
using System.Drawing;
using Symfonia.Common.Application;

namespace PrilaDex.DocumentsSystem.Services;

public class SignatureDeleteAction : BaseNotAllowEmptyAction<SignatureElement>, IListedDetailedElementTypeAction, IListedDetailedElementAction
{
    bool _own;
    public SignatureDeleteAction(bool own) : base()
    {
        _own = own;
    }
    #region INamed Members

    public string Name
    {
        get { return Resources.SignTextResource.SignatureDeleting; }
    }

    public string ButtonName
    {
        get { return PublicTextResource.commonDelete; }
    }

    public Image ContextMenuImage
    {
        get { return PublicImageResource.Delete_16; }
    }

    #endregion

    #region IAction Members

    /// <summary>
    /// Requires the Runned application state and a successful electronic invoices check. The flag
    /// then picks the right that is checked: foreign-sign access for own signatures,
    /// contractor-stamps management for contractor signatures. Nothing here catches exceptions, so
    /// a failing call reaches the caller.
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
        CResult result = new CResult($"{nameof(SignatureDeleteAction)}.{nameof(Perform)}");

        List<ISign> signs = new List<ISign>();
        // Signs are gathered in selection order, so the wizard receives them in the same order as
        // the elements.
        foreach (SignatureElement element in elements)
            signs.Add(element.Sign);

        result.Check(SignWizardService.DeleteSignatureWizard(signs));
        return result;
    }

    IResult IListedDetailedElementTypeAction.Perform()
    {
        return base.Perform();
    }

    bool IListedDetailedElementTypeAction.AllowEmptyAction
    {
        get { return base.AllowEmptyAction; }
    }

    IResult IListedDetailedElementAction.Perform(IList<IListedDetailedElement> elementList)
    {
        return base.Perform(elementList);
    }
}
