/*
 * Supplies UI metadata for the ForeignOrderDocument form. If the incoming arguments already carry
 * metadata, it adjusts field attributes. Otherwise it returns a result that wraps the arguments
 * unchanged. The adjustment asks the injected factory for a typed ForeignOrderDocument view of the
 * arguments, changes read-only and focus attributes on it, then passes it back to the same factory
 * to build the result. DataXPaths gives the root data path of that document.
 */
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Products.Services
{
    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Common.Metadata.API.Extensions;
    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public class ForeignOrderDocumentUIMetadataService : IUIMetadataService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;

        public ForeignOrderDocumentUIMetadataService(IMetadataDTOFactory metadataDTOFactory)
        {
            this.metadataDTOFactory = metadataDTOFactory;
        }

        public UIOperationResult GetUIMetadata(ExecuteUIOperationArgs args)
        {
            // A null UIMetadata means there is nothing to adjust yet, so the bare result is
            // returned instead of a modified one.
            if (args.UIMetadata != null)
            {
                return this.ModifyUIMetadata(args);
            }

            return this.GetNewUIMetadata(args);
        }

        /// <summary>
        /// Modification of ui metadata
        /// </summary>
        /// <param name="args">Data from metadata service</param>
        /// <returns>Modified data</returns>
        private UIOperationResult ModifyUIMetadata(ExecuteUIOperationArgs args)
        {
            var obj = this.metadataDTOFactory.Create<ForeignOrderDocument>(args, true);

            var operationName = args.OperationName;

            // Only New, Read and Edit count as a full refresh. Any other operation, such as a
            // single field change, touches the contractor fields only when the changed field is
            // RelatedDocuments.
            var refreshCalculations = operationName == "New" ||
                operationName == "Read" ||
                operationName == "Edit";

            if (refreshCalculations || string.Equals(args.ChangedFieldName, obj.RelatedDocuments.ElementName))
            {
                // Contractor and receiver share one read-only state, taken from
                // CanChangeContractor. It is recomputed on a refresh and whenever the related
                // documents change.
                var isContractorReadOnly = !obj.CanChangeContractor();

                obj.ContractorId.IsReadOnly = isContractorReadOnly;
                obj.ReceiverId.IsReadOnly = isContractorReadOnly;
            }

            // On a full refresh of an issued document, focus is taken off the numeration,
            // contractor and document type fields and put on PayRegistryId.
            if (refreshCalculations && obj.IsIssued.Value)
            {
                obj.DocumentNumerationShortcut.SetAttribute("IsFocused", false);
                obj.ContractorId.SetAttribute("IsFocused", false);
                obj.DocumentTypeShortcut.SetAttribute("IsFocused", false);
                obj.PayRegistryId.SetAttribute("IsFocused", true);
            }

            return this.metadataDTOFactory.GetResult(obj, args);
        }

        /// <summary>
        /// Creation of new ui metadata
        /// </summary>
        /// <param name="args">Data from metadata service</param>
        /// <returns>New data</returns>
        private UIOperationResult GetNewUIMetadata(ExecuteUIOperationArgs args)
        {
            return new UIOperationResult(args);
        }

        /// <summary>
        /// Builds a new one-element array on every read.
        /// </summary>
        public static IList<string> DataXPaths => new[] { XPathExtensions.JoinWithRoot(new object[] { nameof(ForeignOrderDocument) }) };
    }
}
