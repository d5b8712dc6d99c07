using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server
{
    /// <summary>
    /// The parameters of a customised (form-defined) operation read from its arguments: the id of
    /// the edited object ("Id") and the indexes of the grid rows selected ("SelectedItems").
    /// </summary>
    public class CustomizationArgs
    {
        public CustomizationArgs(ExecuteOperationArgs operationArgs)
        {
            OperationArgs = operationArgs ?? throw new ArgumentNullException(nameof(operationArgs));
            Id = operationArgs.TryGetParam("Id", out object id) && id != null ? Convert.ToInt32(id) : 0;
            SelectedGridItems = operationArgs.GetParam<IEnumerable<int>>("SelectedItems", null)?.ToList() ?? new List<int>();
        }

        public ExecuteOperationArgs OperationArgs { get; }

        /// <summary>Id of the edited object, 0 when the arguments carry none.</summary>
        public int Id { get; }

        /// <summary>0-based indexes of the selected grid rows, empty when none are selected.</summary>
        public IList<int> SelectedGridItems { get; }
    }
}
