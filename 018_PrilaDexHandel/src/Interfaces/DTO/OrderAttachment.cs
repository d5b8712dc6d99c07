/*
 * One file attached to an order. It holds the file bytes, a thumbnail, the user who added it and
 * when, a description, the owning OrderId and an ObjectState.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using System;

namespace PrilaDex.Handel.Interfaces.DTO
{
    public class OrderAttachment
    {
        public int Id { get; set; }
        public string FileName { get; set; }
        public byte[] File { get; set; }
        public byte[] PictureThumbnail { get; set; }
        public DateTime AddTime { get; set; }
        public int UserId { get; set; }
        public string UserInfo { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// A file path held separately from the in-memory File bytes; the two are not linked by
        /// this class.
        /// </summary>
        public string TemporaryFilePath { get; set; }
        public int OrderId { get; set; }
        public ObjectState State { get; set; }
    }
}
