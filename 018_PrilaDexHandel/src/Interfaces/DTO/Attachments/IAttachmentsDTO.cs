/*
 * Gives a document a settable list of IAttachmentDTO entries.
 */
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO.Attachments
{
    public interface IAttachmentsDTO
    {
        IList<IAttachmentDTO> Attachments { get; set; }
    }
}
