using System;
using System.Collections.Generic;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// The UI side of managing signatures and stamps: the wizards that add them, the questions
    /// asked before changing them, choosing signatures and the signing settings.
    /// </summary>
    public interface ISignDataProviderPlugin
    {
        IResult ProvideAddNewForeignSignature(Guid contractorIdentifier);
        IResult ProvideAddNewOwnSignature(Guid userPersonIdentifier);
        IResult ProvideAddNewForeignStamp(Guid contractorIdentifier);
        IResult ProvideAddNewOwnStamp(Guid companyIdentifier);
        IResult ConfirmDeleteSignature(bool multiple, out bool delete);
        IResult ConfirmDeleteStamp(bool multiple, out bool delete);
        IResult ConfirmInvertSignatureActivity(bool multiple, out bool confirmed);
        IResult ConfirmInvertStampActivity(bool multiple, out bool confirmed);
        IResult ConfirmSetAsDefault(ISign sign, out bool confirmed);
        IResult GetSignsFromUI(out List<ISign> outSign, List<IListedDetailedElementFeatureGroupValue> filters, bool SingleOnly, bool own, bool stamp);
        ISignable ProvideSigningSettings(bool chooseSelection, bool chooseSign);
    }
}
