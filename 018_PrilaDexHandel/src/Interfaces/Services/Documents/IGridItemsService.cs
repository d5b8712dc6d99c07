/*
 * Declares removal of the selected grid items and a search over positions for headers left alone
 * among the selected ones, which returns a list of ints.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using System.Collections.Generic;
    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IGridItemsService
    {
        OperationResult RemoveSelectedItems(ExecuteOperationArgs args);

        List<int> FindAloneHeaders(List<BasePositionLight> positions, List<BasePositionLight> selectedPositions);
    }
}
