/*
 * Holds, for binding, a list of attachments, a pin-lock flag and an optional number of link
 * expiration days. Each of the three backed properties raises a change notification from its
 * setter, even when the value is unchanged. The constructor sets the fields directly without
 * notifying.
 */
using System.Collections.Generic;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Handel.BusinessLayer.DTO;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class AttachmentListViewModel : ViewModelBase
    {
        private IEnumerable<AttachmentsListDTO> _attachments;
        private bool _pinLock;
        private int? _linkExpirationDays;

        /// <summary>
        /// Plain auto-property that defaults to true; changing it raises no change notification.
        /// </summary>
        public bool GroupSelection { get; set; } = true;

        /// <summary>
        /// The arguments are stored as given, including a null list or a null day count, and no
        /// change notification is raised.
        /// </summary>
        public AttachmentListViewModel(IEnumerable<AttachmentsListDTO> attachments, bool pinLock, int? linkExpirationDays)
        {
            _attachments = attachments;
            _pinLock = pinLock;
            _linkExpirationDays = linkExpirationDays;
        }

        public IEnumerable<AttachmentsListDTO> Attachments
        {
            get => _attachments;
            set
            {
                _attachments = value;
                OnPropertyChanged(nameof(Attachments));
            }
        }

        public bool PinLock
        {
            get => _pinLock;
            set
            {
                _pinLock = value;
                OnPropertyChanged(nameof(PinLock));
            }
        }
        public int? LinkExpirationDays
        {
            get => _linkExpirationDays;
            set
            {
                _linkExpirationDays = value;
                OnPropertyChanged(nameof(LinkExpirationDays));
            }
        }
    }
}
