namespace Contacts.Interfaces.Repositories
{
    /// <summary>
    /// The work parameters the module reads.
    /// </summary>
    public interface IWorkParametersRepositoryFacade
    {
    }
}
