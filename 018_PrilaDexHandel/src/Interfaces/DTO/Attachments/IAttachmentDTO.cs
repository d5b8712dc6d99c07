/*
 * Describes one attachment: its id, file name, raw file bytes and thumbnail bytes, who added it
 * and when, a description, a temporary path, and an ObjectState value.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using System;

namespace PrilaDex.Handel.Interfaces.DTO.Attachments
{
    public interface IAttachmentDTO
    {
        int Id { get; set; }
        string FileName { get; set; }
        byte[] File { get; set; }
        byte[] PictureThumbnail { get; set; }
        DateTime AddTime { get; set; }
        int UserId { get; set; }
        string UserInfo { get; set; }
        string Description { get; set; }
        string TemporaryFilePath { get; set; }
        ObjectState State { get; set; }
    }
}
