using Contacts.Interfaces.Repositories;

namespace Contacts.DAL.Repositories
{
    /// <summary>
    /// Attachments of contacts and offers.
    /// </summary>
    public class AttachmentOperationsRepository : IAttachmentOperationsRepository
    {
    }
}
