/*
 * Serializable data carrier for one attachment, holding file and thumbnail bytes, who added it and
 * when, a description, a temporary file path and an ObjectState value; it has no logic.
 */
using System;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.DTO.Attachments
{
    /// <summary>
    /// Klasa prezentujaca dane obiektu zalacznika.
    /// </summary>
    [Serializable]
    public class AttachmentDTO : IAttachmentDTO
    {
        public int Id { get; set; }
        public string FileName { get; set; }
        public byte[] File { get; set; }
        public byte[] PictureThumbnail { get; set; }
        public DateTime AddTime { get; set; }
        public int UserId { get; set; }
        public string UserInfo { get; set; }
        public string Description { get; set; }
        public string TemporaryFilePath { get; set; }
        public ObjectState State { get; set; }
    }
}
