/*
 * Declares an extender contract. It runs operations, sets a field by XPath with change handling,
 * and adds and removes list items. It also asks whether an operation needs input data or editing.
 */
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Handel.Interfaces.Services
{
    /// <summary>
    /// Interfejs do extender'a, który odpowiada za wykonywanie niestandardowych akcji
    /// </summary>
    public interface IMetadataPlugin
    {
        OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs);
        OperationResult SetValueWithValueChanged(string fieldXPath, object value, ExecuteOperationArgs operationArgs);
        (OperationResult result, string itemXPath) AddItemToList(ExecuteOperationArgs operationArgs);
        OperationResult RemoveItemsFromList(int idx, ExecuteOperationArgs operationArgs);
        /// <summary>
        /// Both queries return a nullable bool, so null is a third outcome callers must handle.
        /// </summary>
        bool? OperationRequiresInputData(string operationName);
        bool? OperationRequiresEditing(string operationName);
    }
}
