using Contacts.Interfaces.Repositories;

namespace PrilaDex.ContactManager.HmfIntegrationServices
{
    /// <summary>
    /// The work parameters the module reads, from the trade program's work parameters.
    /// </summary>
    public class WorkParametersRepositoryFacade : IWorkParametersRepositoryFacade
    {
    }
}
