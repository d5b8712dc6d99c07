/*
 * Decides whether an edit or cancel operation on a trade document may go on, given its KSeF
 * status, by returning Ok, Error or BreakOperations. Issued purchase documents that the verifier
 * reports as sent and that have an e-archive GUID are handled first, and every path in that branch
 * returns. Other issued documents are checked against the verifier's exported-edit and edit rules.
 * A work parameter equal to 1 turns a confirmation question into a hard error, and the message
 * service asks the user wherever a choice is allowed.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services;
using Symfonia.PL.Common.eArchive.API.Interfaces;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public class KsefOperationValidationService : IKsefOperationValidationService
    {
        #region [Fields]
        private readonly IWorkParametersRepository _parametersRepository;
        private readonly IKsefStatusVerification _ksefStatusVerification;
        private readonly IShowMessage _showMessage;
        #endregion [Fields]

        #region Construktors
        public KsefOperationValidationService(IWorkParametersRepository parametersRepository,
            IKsefStatusVerification ksefStatusVerification, IShowMessage showMessage)
        {
            _parametersRepository = parametersRepository;
            _ksefStatusVerification = ksefStatusVerification;
            _showMessage = showMessage;
        }
        #endregion Constructors

        public OperationResult ValidateKsefStatus(ExecuteOperationArgs args, TradeBaseDocument doc)
        {
            // Any operation name other than "Edit" gets the cancel wording, so "CancelDocument"
            // and any unknown name read the same in messages.
            var operationString = args.OperationName == "Edit" ? "edytować" : "anulować";
            // This value is used only by the checks after the purchase branch. Inside that branch
            // it is replaced by parameter 2464.
            var parameterEdit = _parametersRepository.GetParameterById(2457);

            // All four conditions must hold. StatusKsef is cast to the e-archive state enum so the
            // verifier can judge it.
            if (doc is PurchaseDocument purDoc
                && doc.IsIssued.Value
                && _ksefStatusVerification.IsDocumentIsSend((Symfonia.PL.Common.eArchive.DTO.KSeFInvoiceState)doc.StatusKsef.Value.Value)
                && doc.IsGuidEarchFilled.Value)
            {
                // A document issued by the buyer is always refused, whatever the operation or
                // parameters.
                if (purDoc.IsIssuedByBuyer.Value)
                {
                    return PrilaDex.Common.Metadata.API.DTO.Result.Error(
                        args,
                        PrilaDex.Handel.ApplicationLayer.Documents.Consts.TradeBaseDocumentMessages.DocSendToKsef(operationString, doc.Name.Value, doc.DocumentNumber.Value));
                }

                // Cancelling is refused here before any parameter is read. Only edits reach the
                // question below.
                if (args.OperationName == "CancelDocument")
                {
                    return PrilaDex.Common.Metadata.API.DTO.Result.Error(
                        args,
                        PrilaDex.Handel.ApplicationLayer.Documents.Consts.PurchaseDocumentMessages.DocImportedFromKsef(operationString, doc.DocumentNumber.Value));
                }

                parameterEdit = _parametersRepository.GetParameterById(2464);

                // A value of 1 blocks the edit outright. Any other value, for example 0, leads to
                // the Yes/No question.
                if (parameterEdit.NumericValue == 1)
                {
                    return PrilaDex.Common.Metadata.API.DTO.Result.Error(
                        args,
                        PrilaDex.Handel.ApplicationLayer.Documents.Consts.PurchaseDocumentMessages.DocImportedFromKsef(operationString, doc.DocumentNumber.Value));
                }

                // Answering Yes returns Ok. Any other answer stops the operation chain without an
                // error.
                if (_showMessage.ShowQuestion(
                    PrilaDex.Handel.ApplicationLayer.Documents.Consts.PurchaseDocumentMessages.DocImportedFromKsefQuestion(operationString, doc.DocumentNumber.Value)
                    ) != MessageResult.Yes)
                {
                    return PrilaDex.Common.Metadata.API.DTO.Result.BreakOperations(args);
                }
                else
                {
                    return PrilaDex.Common.Metadata.API.DTO.Result.Ok(args);
                }

            }

            // Documents that are not issued skip every status check and reach Ok at the end.
            if (doc.IsIssued.Value)
            {
                // With parameter 2457 equal to 1, the error is returned. Otherwise the user
                // chooses, and the edit-status check below is not reached.
                if (!_ksefStatusVerification.IsAllowedToEditExportedDocument((Symfonia.PL.Common.eArchive.DTO.KSeFInvoiceState)doc.StatusKsef.Value.Value))
                {


                    if (parameterEdit.NumericValue == 1)
                    {
                        return PrilaDex.Common.Metadata.API.DTO.Result.Error(
                            args,
                            PrilaDex.Handel.ApplicationLayer.Documents.Consts.TradeBaseDocumentMessages.DocExportedToKsef(operationString, doc.Name.Value, doc.DocumentNumber.Value));
                    }

                    if (_showMessage.ShowQuestion(
                        PrilaDex.Handel.ApplicationLayer.Documents.Consts.TradeBaseDocumentMessages.DocExportedToKsefQuestion(doc.Name.Value, doc.DocumentNumber.Value)
                    ) != MessageResult.Yes)
                    {
                        return PrilaDex.Common.Metadata.API.DTO.Result.BreakOperations(args);
                    }
                    else
                    {
                        return PrilaDex.Common.Metadata.API.DTO.Result.Ok(args);
                    }
                }

                // Reached only when exported editing is allowed but plain editing is not.
                if (!_ksefStatusVerification.IsAllowedToEditDocument((Symfonia.PL.Common.eArchive.DTO.KSeFInvoiceState)doc.StatusKsef.Value.Value))
                {

                    // The user is asked only when the GUID is empty and the parameter is not 1. A
                    // Yes falls through to Ok, and any other case returns the error.
                    if (!doc.IsGuidEarchFilled.Value && parameterEdit.NumericValue != 1)
                    {
                        if (_showMessage.ShowQuestion(
                        PrilaDex.Handel.ApplicationLayer.Documents.Consts.TradeBaseDocumentMessages.DocSendToKsefQuestion(doc.Name.Value, doc.DocumentNumber.Value)
                        ) != MessageResult.Yes)
                        {
                            return PrilaDex.Common.Metadata.API.DTO.Result.BreakOperations(args);
                        }
                    }
                    else
                    {
                        return PrilaDex.Common.Metadata.API.DTO.Result.Error(
                            args,
                            PrilaDex.Handel.ApplicationLayer.Documents.Consts.TradeBaseDocumentMessages.DocSendToKsef(operationString, doc.Name.Value, doc.DocumentNumber.Value));
                    }
                }
            }

            // Default for documents that are not issued or that passed every status check.
            return PrilaDex.Common.Metadata.API.DTO.Result.Ok(args);
        }
    }
}
