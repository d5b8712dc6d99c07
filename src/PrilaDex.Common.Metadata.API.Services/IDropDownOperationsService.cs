using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>Runs the drop-down operations registered for the registered data paths.</summary>
    public interface IDropDownOperationsService : IDataOperationsService
    {
        List<string> DataXPaths { get; }

        List<DropDownOperation> Operations { get; }
    }
}
