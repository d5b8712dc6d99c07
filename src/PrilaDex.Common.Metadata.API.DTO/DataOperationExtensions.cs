using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Common.Metadata.API.DTO
{
    public static class DataOperationExtensions
    {
        /// <summary>The declared operation of the given name, or null.</summary>
        public static DataOperation GetOperationByName(this IEnumerable<DataOperation> operations, string operationName)
        {
            return operations?.FirstOrDefault(o => o.OperationName == operationName);
        }
    }
}
