using System;
using System.Collections.Generic;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// What the signatures and stamps service asks of the user interface: confirmations, the add-new
    /// wizards, choosing signs and the signing settings. The UI module hands its implementation to
    /// SignWizardService.Initialize.
    /// </summary>
    public interface ISignDataProviderPlugin
    {
        IResult ConfirmDeleteSignature(bool multiple, out bool delete);
        IResult ConfirmDeleteStamp(bool multiple, out bool delete);
        IResult ConfirmInvertSignatureActivity(bool multiple, out bool confirmed);
        IResult ConfirmInvertStampActivity(bool multiple, out bool confirmed);
        IResult ConfirmSetAsDefault(ISign sign, out bool confirmed);
        IResult GetSignsFromUI(out List<ISign> outSign, List<IListedDetailedElementFeatureGroupValue> filters, bool singleOnly, bool own, bool stamp);
        IResult ProvideAddNewForeignSignature(Guid contractorIdentifier);
        IResult ProvideAddNewForeignStamp(Guid contractorIdentifier);
        IResult ProvideAddNewOwnSignature(Guid userPersonIdentifier);
        IResult ProvideAddNewOwnStamp(Guid companyIdentifier);
        ISignable ProvideSigningSettings(bool chooseSelection, bool chooseSign);
    }

    /// <summary>
    /// What the status bar counter asks of the user interface: changing the logged user.
    /// </summary>
    public interface IStatusBarChangeManagerPlugin
    {
        void ChangeUser();
    }

    /// <summary>
    /// What the e-invoice agreements service asks of the user interface: confirmations, the add-new
    /// wizard, signing, sending and the confirmation parameters of an agreement.
    /// </summary>
    public interface IAgreementDataProviderPlugin
    {
        IResult ProvideAddNewAgreement(Guid contractorIdentifier);
        IResult ProvideSign(List<ISendingInvoicesAgreement> agreements);
        IResult ProvideSend(List<ISendingInvoicesAgreement> agreements);
        IResult ConfirmDelete(bool multi, out bool delete);
        IResult ConfirmConfirm(bool multi, out bool confirm);
        IResult ConfirmUnconfirm(bool multi, out bool confirm);
        IResult ProvideInvertActivity(List<ISendingInvoicesAgreement> agreements);
        bool ProvideConfirmAgreementsParameters(ISendingInvoicesAgreement agreement, out DateTime validFromDate, out PrilaDex.Documents.IAttachmentFile attachment);
        bool ProvideUnConfirmAgreementsParameters(ISendingInvoicesAgreement agreement, out DateTime validToDate, out PrilaDex.Documents.IAttachmentFile attachment);
    }
}
