using PrilaDex.PaymentNotificationSender.ViewModel;
using System;

namespace PrilaDex.PaymentNotificationSender.Model
{    
    /// <summary>
    /// One payment notification for a single document. It carries the profile it was built from,
    /// contractor and document details, amounts and interest, the generated content and attachment,
    /// and its send state. Only SentDate raises change notifications. Every other property is
    /// auto-implemented, so bound views are not told when those values change later.
    /// </summary>
    public class Notification : BasePropertyChanged
    {
        /// <summary>
        /// The profile whose settings and template this notification follows.
        /// </summary>
        public NotificationProfile Definition { get; set; }

        public string Name { get; set; }

        #region Dane kontrahenta
        public string ContractorCode { get; set; }
        public string ContractorNIP { get; set; }
        public string ContractorAddress { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCity { get; set; }
        public string ContractorPostCode { get; set; }
        public string ContractorHouseNo { get; set; }
        public string ContractorAppNo { get; set; }
        public bool ContractorIsNaturalPerson { get; set; }

        #endregion

        #region Dane dokumentu
        public string DocumentNumber { get; set; }
        public int DocumentId { get; set; }
        public string DocumentGuid { get; set; }
        public string DocumentRegister { get; set; }
        public string DocumentType { get; set; }
        #endregion

        public string Email { get; set; }
        

        public decimal Amount { get; set; }
        public decimal InterestAmount { get; set; }

        public int InterestType { get; set; }
        public decimal InterestPercent { get; set; }
        /// <summary>
        /// Due date of the document payment.
        /// </summary>
        public DateTime DueDate { get; set; }


        public string DocumentMarker { get; set; }
        public string DocumentTypDk { get; set; }
        public string DocumentBatchName { get; set; }
        public DateTime DocumentIssueDate { get; set; }
        public decimal DocumentGrossValue { get; set; }
        public string DocumentCurrency { get; set; }
        public string DocumentDepartment { get; set; }
        public string DocumentKind { get; set; }
        public string DocumentDirectory { get; set; }
        

        public string Content { get; set; }
        public string ContentEnc { get; set; }
        public string InvoiceEnc { get; set; }
        public string InvoiceName { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// Derived from SentDate: true once a date is set, and false again if SentDate is reset to
        /// null.
        /// </summary>
        public bool IsSent => sentDate.HasValue;

        private DateTime? sentDate;
        public DateTime? SentDate
        {
            get { return sentDate; }
            set
            {
                sentDate = value;
                // IsSent has no setter, so its change is raised here alongside SentDate to keep
                // bindings on either property in step.
                OnPropertyChanged("SentDate");
                OnPropertyChanged("IsSent");
            }
        }

    }
}
