/*
 * Lets the company module show the attachments configuration; nothing is returned.
 */
using PrilaDex.Administration.Interfaces.Services;

namespace PrilaDex.Administration.Interfaces.Services
{
    public interface IAttachmentsConfigUIServiceCMN
    {
        void AttachmentsConfigShow();
    }
}
