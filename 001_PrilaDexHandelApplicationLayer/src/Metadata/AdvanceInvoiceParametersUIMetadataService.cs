/*
 * Adjusts the advance invoice parameters form before it is shown. It reads the parameters through
 * the metadata factory and sets the default description's visibility from the chosen description
 * type. It then turns the wrapper back into a UI result and, when the declared amount exceeds the
 * unsettled amount, moves focus to the data item.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Metadata
{
    public class AdvanceInvoiceParametersUIMetadataService : IUIMetadataService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;

        public AdvanceInvoiceParametersUIMetadataService(IMetadataDTOFactory metadataDTOFactory)
        {
            this.metadataDTOFactory = metadataDTOFactory;
        }

        public UIOperationResult GetUIMetadata(ExecuteUIOperationArgs uiArgs)
        {
            var wrapper = metadataDTOFactory.Create<AdvanceInvoiceParameters>(uiArgs);
            // Only the three listed types change visibility, and any other value leaves
            // DefaultDescription as the factory built it. This must run before GetResult so that
            // the flag is carried into the returned metadata.
            switch (wrapper.AdvanceInvoiceDescriptionType.Value)
            {
                case (int)AdvanceDescriptionType.FirstOrderEnabled:
                    wrapper.DefaultDescription.IsVisible = false;
                    break;
                case (int)AdvanceDescriptionType.DefaultOrderEnabled:
                    wrapper.DefaultDescription.IsVisible = false;
                    break;
                case (int)AdvanceDescriptionType.DefaultWriteEnabled:
                    wrapper.DefaultDescription.IsVisible = true;
                    break;
            }

            var invoiceParameters = metadataDTOFactory.GetResult(wrapper, uiArgs);

            // For example, a declared 500 against an unsettled 400 sets focus on the data item at
            // uiArgs.DataXPath, while equal amounts leave focus unchanged.
            if (wrapper.DeclaredAmount.Value > wrapper.UnsettledAmount.Value)
            {
                invoiceParameters.FocusedUiItemXPath = new XPath(uiArgs.DataXPath, XPathType.DetailDataItem);
            }

            return invoiceParameters;
        }

        public static IList<string> DataXPaths => new[] { "AdvanceInvoiceParameters".JoinWithRoot() };
    }
}
