/*
 * Decides, before a document is issued, whether it keeps its number or takes a new one, based on
 * the configured numeration kind and the first free number in its series. It reads the numeration
 * kind, builds the document through the allocator, and asks DocumentNumberDataOperationsService,
 * obtained from the service factory, for the first free series number. When the document's series
 * number is lower than that, the number repository is checked to see whether the number is already
 * issued. The method returns Yes, No, Cancel or the user's answer. Its prompt maps Yes to issuing
 * with the next number and No to keeping the current one.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Services;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class DocumentNumberValidateService : IDocumentNumberValidateService
    {
        private readonly IWorkParametersRepository _workParametersRepository;
        private readonly IServiceFactory _serviceFactory;
        private readonly IDocumentAllocator _documentAllocator;
        private readonly IShowMessage _showMessage;
        private readonly IDocumentNumberRepository _documentNumberRepository;

        public DocumentNumberValidateService(IWorkParametersRepository workParametersRepository, IServiceFactory serviceFactory, IDocumentAllocator documentAllocator, IShowMessage showMessage, IDocumentNumberRepository documentNumberRepository)
        {
            _workParametersRepository = workParametersRepository;
            _serviceFactory = serviceFactory;
            _documentAllocator = documentAllocator;
            _showMessage = showMessage;
            _documentNumberRepository = documentNumberRepository;
        }

        public MessageResult ValidateAndAsk(ExecuteOperationArgs operationArgs)
        {

            //NumerDokumentu
            DocumentNumerationKind numerationKind = _workParametersRepository.DocumentNumerationKind();

            // Both of these numeration kinds return at once, without building the document or
            // asking the user.
            if (numerationKind == DocumentNumerationKind.NoNumber) { return MessageResult.Yes; }

            if (numerationKind == DocumentNumerationKind.Preliminary) { return MessageResult.No; }

            // The factory's result is cast to the concrete type because the parameter and
            // numbering calls below belong to that class.
            DocumentNumberDataOperationsService documentNumberDataOperationsService = (DocumentNumberDataOperationsService)_serviceFactory.ConstructService(typeof(DocumentNumberDataOperationsService));
            BaseDocument baseDocument = _documentAllocator.Create<BaseDocument>(operationArgs);

            // Pobierz NO i NRFa dla wystawianego dokumentu.
            DocumentNumberDataOperationsService.DocAndSerieParametersClass parameters = documentNumberDataOperationsService.CreateDocAndSerieParametersClass(baseDocument, operationArgs);

            // These overrides come after CreateDocAndSerieParametersClass, so they replace
            // whatever values it filled in.
            parameters.NumberInSeries = 0; //Pierwszy wolny numer w serii
            parameters.IsInBuffer = false;
            GetDocAndSerieNoResult waitngDocSeriiFormName = documentNumberDataOperationsService.GetDocumentNumber(parameters);

            // A failed lookup shows an OK-only message and cancels issuing.
            if (waitngDocSeriiFormName == null)
            {
                _showMessage.ShowMessage("Błąd podczas sprawdzenia ciągłości numeracji serii.", PossibleResults.OK);
                return MessageResult.Cancel;
            }

            // Example: the document holds series number 5 while the first free number is 8, so 5
            // may already belong to an issued document.
            if (baseDocument.SeriesNo.Value < waitngDocSeriiFormName.SeriesNo) // Sprawdzenie czy istnieje inny dokument wystawiony z tym NRF'em
            {

                IsDocumentNoResult isDocumentNoResult = _documentNumberRepository.IsDocumentNo(baseDocument.Id.Value, baseDocument.DocumentNumber.Value, TypeOfDocument.Document);

                if (isDocumentNoResult == null)
                {
                    _showMessage.ShowMessage("Błąd podczas sprawdzenia czy istnieje inny dokument z tym numerem.", PossibleResults.OK);
                    return MessageResult.Cancel;
                }

                // A number held by an issued document outside the buffer forces renumbering: OK
                // returns Yes and anything else returns Cancel. A number found only in the buffer,
                // or not found at all, falls through to the check below.
                if (isDocumentNoResult.Exist && !isDocumentNoResult.InBuffer)
                {

                    if (_showMessage.ShowMessage(
                    $"Dokument z numerem '{baseDocument.DocumentNumber.Value}' został już wystawiony.\nBieżący dokument zostanie wystawiony z nowym numerem.",
                    $"Zamówienie obce '{baseDocument.DocumentNumber.Value}'",
                    PossibleResults.OKCancel,
                    MessageType.Information,
                    MessageResult.OK) != MessageResult.OK)
                    {
                        return MessageResult.Cancel;
                    }
                    else return MessageResult.Yes;
                }
            }

            // Any remaining mismatch, whether lower and unused or higher (for example 10 against
            // 8), asks Yes/No/Cancel with No as the default; a matching number returns No.
            if (baseDocument.SeriesNo.Value != waitngDocSeriiFormName.SeriesNo) // Numer dokumentu nie jest kolejnym wolnym w serii
            {
                return _showMessage.ShowMessage(
                    $"Numer dokumentu nie jest kolejnym numerem w danej serii.\nCzy zachować ciągłość numeracji w serii ?\n\nAby wystawić dokument z kolejnym numerem wybierz 'Tak'.\nAby wystawić dokument z bieżącym numerem wybierz 'Nie'.\nAby powrócić do wystawianego dokumentu wybierz 'Anuluj'.",
                    $"Zamówienie obce '{baseDocument.DocumentNumber.Value}'",
                    PossibleResults.YesNoCancel, MessageType.Question, MessageResult.No);
            }
            else return MessageResult.No;
        }
    }
}
