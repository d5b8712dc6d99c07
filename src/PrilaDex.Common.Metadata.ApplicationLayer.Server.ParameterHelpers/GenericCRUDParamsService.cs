/*
 * Builds the repository parameter list for a CRUD operation. Declared parameters are sorted by
 * Position, and each one takes its value from either the operation's own parameters or a
 * same-named child of the form data root.
 */
using System.Linq;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Common.Metadata.API.Services.Repositories;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.ParameterHelpers
{
    /// <summary>Takes each declared parameter's value from the operation parameters or from the root of the form data.</summary>
    public class GenericCRUDParamsService : IGenericCRUDParamsService
    {
        public RepositoryParam[] GetParams(ExecuteOperationArgs operationArgs, OperationParam[] operationParams)
        {
            var root = operationArgs.Data.GetXDocument()?.Root;
            // A null declaration list gives an empty array, so callers always get an array.
            return (operationParams ?? new OperationParam[0])
                .OrderBy(p => p.Position)
                .Select(p => new RepositoryParam(p.Tag, p.Position, p.ParamName, GetValue(operationArgs, root, p)))
                .ToArray();
        }

        private static object GetValue(ExecuteOperationArgs operationArgs, XElement root, OperationParam param)
        {
            // Parameters flagged FromOperationParams ignore the form data entirely, even when a
            // same-named field exists there.
            if (param.FromOperationParams)
                return operationArgs.GetParam<object>(param.FieldName);
            var element = root?.Element(param.FieldName);
            // A missing field and a self-closing element such as <Name/> both give null. A
            // procedure that gets these parameters therefore receives NULL, not an empty string.
            return element == null || element.IsEmpty ? null : element.Value;
        }
    }
}
