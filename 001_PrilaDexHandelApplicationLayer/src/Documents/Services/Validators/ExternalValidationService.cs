/*
 * Reads a stored sale document by id through the generic data-operations service and wraps the raw
 * result in a SaleDocument DTO. It then runs the injected sale validator over that DTO and returns
 * the document's error messages joined by newlines. The validator records its findings on the DTO,
 * so the result is read back only after Validate has run. ReadData sends the current user's id
 * with the request, so it needs a logged-in user.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.DataOperations;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Interfaces.Validators;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Validators
{
    public class ExternalValidationService : IExternalValidationService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IServiceFactory serviceFactory;
        private readonly ILoginService loginService;
        private readonly ISaleValidatorService _saleValidatorService;
        private readonly GenericDataOperationsService genericService;

        public ExternalValidationService(
            IMetadataDTOFactory metadataDTOFactory,
             IServiceFactory serviceFactory,
             ILoginService loginService,
             ISaleValidatorService saleValidatorService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.serviceFactory = serviceFactory;
            this.loginService = loginService;
            _saleValidatorService = saleValidatorService;
            // The generic service is built once here from the factory and cast to the concrete
            // class, so the cast throws if the factory returns any other type.
            genericService = (GenericDataOperationsService)serviceFactory.ConstructService(typeof(GenericDataOperationsService));
        }
        public string GetValidationErrorsForSaleDocument(int id)
        {
            object obj = ReadData(id, "SaleDocument");
            SaleDocument sd = CreateSaleDocument(obj);
            _saleValidatorService.Validate(sd);
            DataValidationResult result = sd.GetDataValidationResult();
            if (result.IsError)
            {
                // Only Error-severity messages are joined; for example, two errors and one warning
                // give two lines of text.
                return string.Join(Environment.NewLine, result.Messages.Where(a => a.Severity == MessageSeverity.Error).Select(a => a.Message));
            }

            // An empty string means the result has no error flag, even if it holds warnings.
            return string.Empty;
        }

        private SaleDocument CreateSaleDocument(object obj)
        {
            return metadataDTOFactory.Create<SaleDocument>(
                new ExecuteOperationArgs(
                    "/SaleDocument",
                    "Read",
                    obj,
                    null
                    ),
                true
                );
        }


        private object ReadData(int id, string objectName)
        {
            // The read is filtered by both the document id and the current user's id, and the
            // untyped ResultData is handed on to CreateSaleDocument.
            return genericService.ExecuteRead(
                new ExecuteOperationArgs(
                        "/" + objectName,
                        "Read", null,
                        new Dictionary<string, object>
                        {
                            {"Id", id },
                            {"UserId", loginService.CurrentUser.Id }
                        }
                    )
                    ).ResultData;
        }

    }
}
