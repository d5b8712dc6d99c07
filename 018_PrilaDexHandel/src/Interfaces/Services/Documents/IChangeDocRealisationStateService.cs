/*
 * Declares a check-then-act pair for changing a document's realisation state. CanExecute answers
 * whether ChangeDocState may run with the same document and arguments.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IChangeDocRealisationStateService
    {
        bool CanExecute(BaseDocument doc, ExecuteOperationArgs args);

        OperationResult ChangeDocState(BaseDocument doc, ExecuteOperationArgs args);
    }
}
