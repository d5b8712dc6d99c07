using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.ExternalPlatform
{
    /// <summary>
    /// Service that validates operations on documents when the document comes from an external source (e.g. FileHub).
    /// </summary>
    public interface IExternalPlatformOperationValidationService
    {
        /// <summary>
        /// Validate if a given document (<see cref="BaseDocument"/>)
        /// comes from an external source (e.g. FileHub) and should be protected from unauthorized modifications.
        /// </summary>
        /// <param name="args">Object with operation's parameters.</param>
        /// <param name="doc">Descendant of <see cref="BaseDocument"/> that is validated.</param>
        /// <returns>Result for operation validation.</returns>
        OperationResult ValidateExternalSource(ExecuteOperationArgs args, BaseDocument doc);
    }
}
