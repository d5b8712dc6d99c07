namespace Contacts.Interfaces.Repositories
{
    /// <summary>
    /// Attachments of contacts and offers.
    /// </summary>
    public interface IAttachmentOperationsRepository
    {
    }
}
