using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services.Repositories;

namespace PrilaDex.Common.Metadata.API.Repositories
{
    /// <summary>Turns the declared parameters of a generic CRUD procedure into values taken from the operation.</summary>
    public interface IGenericCRUDParamsService
    {
        RepositoryParam[] GetParams(ExecuteOperationArgs operationArgs, OperationParam[] operationParams);
    }
}
