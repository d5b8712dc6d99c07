/*
 * Serves the data operations for an invoice template that is tied to one document, and exposes
 * them only at the root XPath of CreateInvoiceTemplate. Each call rebuilds a typed
 * CreateInvoiceTemplate wrapper from the operation arguments through metadataDTOFactory, so the
 * only state kept between calls is the three injected services. New fills the wrapper either from
 * the template stored for the document id or from defaults, and Validation adds date rules. Update
 * adds or edits the template depending on whether Id is zero, and Delete removes it by the
 * document id. Delete is reported as executable only once the wrapper carries a non-zero Id.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.BusinessLayer.Entities.InvoiceTemplate;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Serwis do obsługi danych tabelarycznych dla szablonu faktury cyklicznej.
    /// </summary>
    public class CreateInvoiceTemplateDataOperationsService : IDataOperationsService
    {
        /// <summary>
        /// Serwis wykorzystywany do początkowej inicjalizacji danych dla dokumentu.
        /// </summary>
        private readonly IXmlCreationService xmlCreationService;
        /// <summary>
        /// Fabryka obiektów <see cref="MetadataDTOWrapper"/>.
        /// </summary>
        private readonly IMetadataDTOFactory metadataDTOFactory;
        /// <summary>
        /// Serwis dla szablonu faktury cyklicznej.
        /// </summary>
        private readonly ICreateInvoiceTemplateService createInvoiceTemplateService;

        /// <summary>
        /// Konstruktor obiektu <see cref="CreateInvoiceTemplateDataOperationsService"/>, który przyjmuje parametry:
        /// </summary>
        /// <param name="xmlCreationService">Serwis <see cref="IXmlCreationService"/>, wykorzystywany do początkowej inicjalizacji danych dla dokumentu.</param>
        /// <param name="metadataDTOFactory">Fabryka obiektów <see cref="MetadataDTOWrapper"/>.</param>
        public CreateInvoiceTemplateDataOperationsService(IXmlCreationService xmlCreationService, IMetadataDTOFactory metadataDTOFactory, ICreateInvoiceTemplateService createInvoiceTemplateService)
        {
            this.xmlCreationService = xmlCreationService;
            this.metadataDTOFactory = metadataDTOFactory;
            this.createInvoiceTemplateService = createInvoiceTemplateService;
        }

        #region IDataOperationsService Interface
        /// <inheritdoc />
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // Delete needs a look at the data, so it goes to its own check. The other supported
            // names are always allowed, and any other name gets an error result that names the
            // operation and the path.
            switch (operationArgs.OperationName)
            {
                case OperationNames.Delete:
                    return CanExecuteDelete(operationArgs);
                case OperationNames.New:
                case OperationNames.Undo:
                case OperationNames.Update:
                case OperationNames.Validation:
                    return new OperationResult(operationArgs, true);
                default:
                    return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error);
            }
        }

        /// <inheritdoc />
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case OperationNames.New:
                    return ExecuteNew(operationArgs);
                // Undo changes nothing here and only returns a result for the same arguments.
                case OperationNames.Undo:
                    return new OperationResult(operationArgs);
                case OperationNames.Update:
                    return ExecuteSave(operationArgs);
                case OperationNames.Delete:
                    return ExecuteDelete(operationArgs);
                case OperationNames.Validation:
                    return Validation(operationArgs);
                default:
                    return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error);
            }
        }

        /// <inheritdoc />
        public DataOperation GetOperation(string dataXPath, string operationName) => GetOperations(dataXPath).GetOperationByName(operationName);

        /// <inheritdoc />
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // Any path other than the template root gets an empty list, so no operation is exposed
            // for it.
            var operations = new List<DataOperation>();

            if (dataXPath == nameof(CreateInvoiceTemplate).JoinWithRoot())
            {
                operations.AddRange(new[]
                {
                    new DataOperation(dataXPath, OperationNames.New),
                    new DataOperation(dataXPath, OperationNames.Undo),
                    new DataOperation(dataXPath, OperationNames.Validation),
                    new DataOperation(dataXPath, OperationNames.Update),
                    new DataOperation(dataXPath, OperationNames.Delete),
                });
            }
            return operations;
        }
        #endregion

        #region Metody prywatne
        private OperationResult ExecuteSave(ExecuteOperationArgs operationArgs)
        {
            var data = metadataDTOFactory.Create<CreateInvoiceTemplate>(operationArgs);

            // An Id of 0 marks a template that is not stored yet, which is what ExecuteNew sets
            // when the document has no template, so it is added. Any other Id edits the existing
            // template.
            if (data.Id.Value == 0)
            {
                createInvoiceTemplateService.AddCreateInvoiceTemplate(data);
            }
            else
            {
                createInvoiceTemplateService.EditInvoiceTemplate(data);
            }

            return new OperationResult(operationArgs);
        }

        private OperationResult ExecuteNew(ExecuteOperationArgs operationArgs)
        {
            // When the caller sends no XML, the initial data for the first element of the XPath is
            // requested from xmlCreationService before the wrapper is built.
            if (operationArgs.Data == null)
            {
                operationArgs.Data = xmlCreationService.GetInitialData(operationArgs.DataXPath.GetFirstElement());
            }

            // documentId must be present and must hold a boxed int. If the key is missing the
            // value stays null, and the cast below throws.
            operationArgs.OperationParams.TryGetValue("documentId", out object documentId);

            var data = metadataDTOFactory.Create<CreateInvoiceTemplate>(operationArgs);

            InvoiceTemplateEntity existingTemplate = createInvoiceTemplateService.GetInvoiceTemplate((int)documentId);

            if (existingTemplate != null)
            {
                // A stored template overwrites the wrapper with its values. Both dates are cut to
                // their date part, and the enum values are written as ints.
                data.Id.Value = existingTemplate.Id;
                data.IdDk.Value = existingTemplate.IdDK;
                data.StartDate.Value = existingTemplate.StartDate.Date;
                data.EndDate.Value = existingTemplate.ExpiredDate.Date;
                data.Interval.Value = (int)existingTemplate.Interval;
                data.SaleDateType.Value = (int)existingTemplate.SaleDateType;

                // SaleDate is copied only for the Other type. OtherSaleDate is read through
                // .Value, which throws if it is null.
                if (existingTemplate.SaleDateType == InvoiceTemplateSaleDateTypeEnum.Other)
                {
                    data.SaleDate.Value = existingTemplate.OtherSaleDate.Value;
                }
            }
            else
            {
                // Defaults for a document that has no template: Id 0, so a later Update adds it,
                // and a start of today with an end one month later, which passes the StartDate <
                // EndDate check in Validation.
                data.Id.Value = 0;
                data.IdDk.Value = (int)documentId;
                data.StartDate.Value = DateTime.Today;
                data.EndDate.Value = DateTime.Today.AddMonths(1);
                data.Interval.Value = 1;
            }

            return new OperationResult(operationArgs, data.Xml);
        }

        private OperationResult Validation(ExecuteOperationArgs operationArgs)
        {
            var data = metadataDTOFactory.Create<CreateInvoiceTemplate>(operationArgs);

            // The wrapper's own checks run first. The rules below add further field errors, and
            // GetResult builds the result from the wrapper and the arguments.
            data.Validate();

            // Equal dates are rejected too, because EndDate must be strictly later than StartDate.
            if (data.StartDate.Value >= data.EndDate.Value)
            {
                data.EndDate.AddError("Data końcowa musi być późniejsza od daty początkowej.");
            }

            // A SaleDateType of 3 requires a SaleDate other than DateTime.MinValue, which is
            // treated as not set.
            if (data.SaleDateType.Value == 3 && data.SaleDate.Value == DateTime.MinValue)
            {
                data.SaleDate.AddError("Data sprzedaży \"Inna\" musi być ustawiona.");
            }

            return metadataDTOFactory.GetResult(data, operationArgs);

        }

        private OperationResult CanExecuteDelete(ExecuteOperationArgs operationArgs)
        {
            var data = metadataDTOFactory.Create<CreateInvoiceTemplate>(operationArgs);

            // Only a template with a non-zero Id, that is one loaded from storage in ExecuteNew,
            // can be deleted.
            if (data.Id.Value == 0)
            {
                return new OperationResult(operationArgs, false);
            }
            else
            {
                return new OperationResult(operationArgs, true);
            }
        }


        private OperationResult ExecuteDelete(ExecuteOperationArgs operationArgs)
        {
            var data = metadataDTOFactory.Create<CreateInvoiceTemplate>(operationArgs);

            // Removal is keyed by IdDk, the document id, which is the same key ExecuteNew uses to
            // look the template up. It is not keyed by the template Id.
            createInvoiceTemplateService.RemoveInvoiceTemplate(data.IdDk.Value);

            return new OperationResult(operationArgs, false);
        }

        #endregion
    }
}
