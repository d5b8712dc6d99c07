/*
 * Action that starts a wizard adding a new signature. The flag given at construction chooses
 * between a user's own signature and a contractor's signature, and the owner identifier is passed
 * unchanged to the chosen wizard. Its base allows running with nothing selected. It is offered
 * both as a list action and as an element action; the explicit interface members forward to the
 * base Perform overloads.
 */
using Symfonia.Common.Defs;
using PrilaDex.Tools;
using PrilaDex.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using Symfonia.Common.Subjects.Persons;
using Symfonia.Common.Application;

namespace PrilaDex.DocumentsSystem.Services;

public class SignatureAddNewAction : BaseAllowEmptyAction<SignatureElement>, IListedDetailedElementTypeAction, IListedDetailedElementAction
{
    bool _own;
    Guid _ownerIdentifier;
    public SignatureAddNewAction(bool own, Guid OwnerIdentifier) : base()
    {
        _own = own;
        _ownerIdentifier = OwnerIdentifier;
    }
    #region INamed Members

    public string Name
    {
        get { return Resources.SignTextResource.SignatureAddingNew; }
    }

    #endregion

    #region IActionWithButton Members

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
    /// Enabled is false when the application is not in the Runned state, when the electronic
    /// invoices check fails, or when any of these calls throws. For own signatures the user needs
    /// the signs-management right plus either a current person or the foreign-sign access right.
    /// Contractor signatures need only the contractor-stamps right.
    /// </summary>
    public override bool Enabled
    {
        get
        {
            bool result = false;
            try
            {
                if (FApplication.State != ApplicationState.Runned) return false;
                var invoicesRes = DocumentsSystemParametersService.CheckElectronicInvoicesUsage();
                if (invoicesRes.Success)
                {
                    if (_own)
                        result = SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_SignsManagement) && (CommonDataService.CurrentPerson != null || SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_ForeignSignAccess));
                    else
                        result = SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_ContractorStampsManagement);
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }
    }

    #endregion

    protected override IResult _Perform()
    {
        // nameof(Perform) gives the result the label "SignatureAddNewAction.Perform", even though
        // _Perform does the work.
        CResult result = new CResult($"{nameof(SignatureAddNewAction)}.{nameof(Perform)}");
        if (_own)
            result.Check(SignWizardService.AddUserSignatureWizard(_ownerIdentifier));
        else
            result.Check(SignWizardService.AddContractorSignatureWizard(_ownerIdentifier));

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
