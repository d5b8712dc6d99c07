using System;
using System.Collections.Generic;
using PrilaDex.Documents;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// The UI side of managing agreements on sending invoices: the wizards that add, sign and send
    /// them, the questions asked before changing them and the parameters of confirming them.
    /// </summary>
    public interface IAgreementDataProviderPlugin
    {
        IResult ProvideAddNewAgreement(Guid contractorIdentifier);
        IResult ProvideSign(List<ISendingInvoicesAgreement> agreements);
        IResult ProvideSend(List<ISendingInvoicesAgreement> agreements);
        IResult ProvideInvertActivity(List<ISendingInvoicesAgreement> agreements);
        IResult ConfirmDelete(bool multi, out bool delete);
        IResult ConfirmConfirm(bool multi, out bool confirm);
        IResult ConfirmUnconfirm(bool multi, out bool confirm);
        bool ProvideConfirmAgreementsParameters(ISendingInvoicesAgreement agreement, out DateTime validFromDate, out IAttachmentFile attachment);
        bool ProvideUnConfirmAgreementsParameters(ISendingInvoicesAgreement agreement, out DateTime validToDate, out IAttachmentFile attachment);
    }
}
