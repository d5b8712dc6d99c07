/*
 * Decides whether a document operation may go on by reading one numeric work parameter on each
 * call. A value of 1 stops it with an error message. A value of 4 asks the user a question and
 * stops the operation unless they answer Yes. Any other value lets it continue.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.ExternalPlatform;

namespace PrilaDex.Handel.ApplicationLayer.Services.ExternalPlatform.Validations
{
    public class ExternalPlatformOperationValidationService : IExternalPlatformOperationValidationService
    {
        private readonly IWorkParametersRepository _parametersRepository;
        private readonly IShowMessage _showMessage;

        public ExternalPlatformOperationValidationService(IWorkParametersRepository parametersRepository, IShowMessage showMessage)
        {
            _parametersRepository = parametersRepository;
            _showMessage = showMessage;
        }

        public OperationResult ValidateExternalSource(ExecuteOperationArgs args, BaseDocument doc)
        {
            // The parameter is fetched on every call rather than kept in a field, so each
            // validation uses its current value.
            var parameter = _parametersRepository.GetParameterById(2458);
            
            if (parameter.NumericValue == 1)
                return Result.Error<SaleDocument>(args,
                    TradeBaseDocumentMessages.DocExportedToExternalPlatform());
            
            if (parameter.NumericValue == 4)
            {
                var result = _showMessage.ShowQuestion(TradeBaseDocumentMessages.DocExportedToExternalPlatformQuestion());
                // Any answer other than Yes breaks the operation chain rather than returning an
                // error result.
                if (result!=MessageResult.Yes) 
                    return Result.BreakOperations<TradeBaseDocument>(args);
            }

            


            // Values other than 1 and 4, such as 0, 2 or 3, reach this line and let the operation
            // proceed.
            return Result.Ok(args);
        }
        
    }
}
