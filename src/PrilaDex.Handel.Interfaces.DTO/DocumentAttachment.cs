// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PrilaDex.Handel.Interfaces.DTO
{
    /// <summary>
    /// A file attached to a trade document (HM.DocumentAttachments). TemporaryFilePath and State
    /// are kept in memory only; a change of Description is announced so the view can mark the
    /// attachment changed.
    /// </summary>
    public class DocumentAttachment : INotifyPropertyChanged
    {
        private string description;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Id { get; set; }
        public int DocumentId { get; set; }
        public int TableId { get; set; }
        public string FileName { get; set; }
        public byte[] File { get; set; }
        public byte[] PictureThumbnail { get; set; }
        public DateTime AddTime { get; set; }
        public int UserId { get; set; }
        public string UserInfo { get; set; }

        public string Description
        {
            get { return description; }
            set
            {
                if (description == value)
                    return;
                description = value;
                OnPropertyChanged();
            }
        }

        public string TemporaryFilePath { get; set; }
        public ObjectState State { get; set; }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
