/*
 * Shows an attachments list dialog; attachments, pinLock and linkExpirationDays are ref, so the
 * caller's values may change.
 */
using PrilaDex.Handel.BusinessLayer.DTO;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Views
{
    public interface IAttachmentsListViewer
    {
        bool ShowAttachmentsListDlg(ref List<AttachmentsListDTO> attachments, ref bool pinLock, ref int linkExpirationDays);
    }
}
