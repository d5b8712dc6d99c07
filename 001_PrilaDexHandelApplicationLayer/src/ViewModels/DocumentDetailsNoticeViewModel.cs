/*
 * Holds the notice text of a document for editing. OnLoadData copies the id, table id and text
 * from a DTO, and OnCollectData writes only the text back into one.
 */
using PrilaDex.Common.Wpf.Attributes;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.DTO.Notices;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class DocumentDetailsNoticeViewModel<T> : DocumentPartViewModel<T>
        where T : class, IDocumentDTO, INoticeDTO
    {
        private string _noticeText;

        public int DocumentId
        {
            get;
            set;
        }

        public int TableId
        {
            get;
            set;
        }

        [DirtyCheck]
        public string NoticeText
        {
            get { return _noticeText; }
            set
            {
                if (_noticeText != value)
                {
                    _noticeText = value;
                    OnPropertyChanged(nameof(NoticeText));
                }
            }
        }

        protected override void OnCollectData(T dto)
        {
            dto.NoticeText = NoticeText;
        }

        /// <summary>
        /// IsDirty is cleared after the assignments so that freshly loaded values start out as
        /// unchanged. DocumentId and TableId are never written back by OnCollectData.
        /// </summary>
        protected override void OnLoadData(T dto)
        {
            DocumentId = dto.Id;
            TableId = dto.TableId;
            NoticeText = dto.NoticeText;
            IsDirty = false;
        }
    }
}
