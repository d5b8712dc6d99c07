/*
 * Plugs the positions collection of an offer document into the data operation framework without
 * offering any operations of its own. GetOperations returns an empty list. GetOperation therefore
 * yields null for every name, and CRUD names are cut off before the lookup. CanExecuteOperation
 * and ExecuteOperation both fall through to an information-level "not implemented" result.
 * ExecuteOperation still builds the offer document through the metadata DTO factory inside an
 * OperationContext before doing so.
 */
using PrilaDex.Common.Application;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;
using Unity;using Unity.Resolution;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class OfferPositionsDataOperationService : IDataOperationsService
    {
        #region Constructors
        private readonly IMetadataDTOFactory _metadataDTOFactory;

        /// <summary>
        /// Unity resolves this constructor; only the metadata DTO factory is kept.
        /// </summary>
        [InjectionConstructor]
        public OfferPositionsDataOperationService(IMetadataDTOFactory metadataDTOFactory, ISaleBasePositionUpdateService saleBasePositionUpdateService)
        {
            _metadataDTOFactory = metadataDTOFactory;
        }
        #endregion

        /// <summary>
        /// Reads the field path from the "EventParams" parameter and returns an empty string when
        /// the parameter or its path is missing.
        /// </summary>
        private string GetFieldPath(ExecuteOperationArgs operationArgs)
        {
            return operationArgs.GetParam<ExecuteEventOperationParams>("EventParams")?.FieldPath ?? string.Empty;
        }

        /// <summary>
        /// Any operation name reaches the default branch, so availability is always the
        /// not-implemented result.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var isEdited = (bool?)operationArgs.OperationParams?["IsEdited"] ?? false;

            switch (operationArgs.OperationName)
            {                
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            using (new OperationContext())
            {
                // The document is created even though every branch returns the not-implemented
                // result.
                var doc = _metadataDTOFactory.Create<OfferDocument>(operationArgs, true);

                switch (operationArgs.OperationName)
                {
                    default:
                        return ExecuteOperationNotImplemented(operationArgs);
                }
            }
        }

		/// <summary>
		/// Returns a new empty list on each call, whatever the path.
		/// </summary>
		public IList<DataOperation> GetOperations(string dataXPath)
        {
            var list = new List<DataOperation>();

            var x = new List<DataOperation>()
            {
            };

            list.AddRange(x);

            return list;
        }

        /// <summary>
        /// CRUD names return null at once; other names search the empty list.
        /// </summary>
        public DataOperation? GetOperation(string dataXPath, string operationName)
        {
            if (operationName.IsCRUD())
            {
                return null;
            }

            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(
                operationArgs,
                $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana",
                MessageSeverity.Information);
        }

        /// <summary>
        /// Data path of the offer positions collection, joined from the offer root and the
        /// positions segment.
        /// </summary>
        public static IList<string> DataXPaths => new[]
        {
            XPathExtensions.JoinWithRoot(new[] { OfferDocument.RootXPath, OfferDocument.DocumentPositionsXPathSegment }),
        };

    }
}
