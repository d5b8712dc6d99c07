/*
 * Declares boolean guards over the positions selected in ExecuteOperationArgs on a foreign order
 * document. They cover use or value in an advance invoice, and removing or adding stock set
 * elements. They also cover adding a discount to a stock set and pasting clipboard items.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using System.Collections.Generic;
    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Handel.Interfaces.DTO.Positions;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;
    using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;

    public interface IForeignOrderPositionService
    {
        bool SelectedHaveUsedInAdvanceInvoice(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc);

        bool SelectedHaveValueInAdvanceInvoice(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc);

        bool CanRemoveStockElementOfSet(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc);

        bool CanAddElementOfSetToStockSet(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc);

        bool CanAddDiscountToStockSet(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc);

        /// <summary>
        /// pasteParam and copiedElements give the paste check its clipboard context.
        /// </summary>
        bool CanAddItemsFromClipboard(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc, ArticleReselected pasteParam, IEnumerable<IClipboardPositionDTO> copiedElements);
    }
}
