/*
 * Persists a file attached to a production receipt: its bytes, extension, description and audit
 * stamps, linked to a ProductionReceipt and optionally to a ProductionAttachmentsGroup through two
 * associations. AfterConstruction writes the creation stamps once, for new objects only. OnSaving
 * runs Validate before each save of an object that is not being deleted. Validate checks the
 * record and, on success, writes the modification stamps. When a check fails, the reason is left
 * in ValidationMessage and the save is stopped with a ValidationError, so a caller can run
 * Validate first to show the message without an exception.
 */
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.BaseObjects;
using System;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Deletes remove the row physically instead of marking it as deleted, which an XPCustomObject
    /// would otherwise do.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionReceiptAttachments : XPCustomObject
    {
        public ProductionReceiptAttachments(Session session) : base(session)
        {
        }

        /// <summary>
        /// Marked NonPersistent because XPO would otherwise map this public field to a column. It
        /// only carries the result of the latest Validate call back to the caller.
        /// </summary>
        [NonPersistent]
        public string ValidationMessage = "";

        /// <summary>
        /// Checks run in order and the first failure wins: a null Description, then a null
        /// Extension, then a Picture longer than 15999999 bytes. A null Picture passes, and an
        /// empty string counts as present because only null is tested. Example: a 16,000,000-byte
        /// file fails with the size message, while a 15,999,999-byte file passes. Success also
        /// writes ModifiedDate and ModifiedBy, so calling this without saving still changes those
        /// two properties.
        /// </summary>
        public bool Validate()
        {
            // Cleared first, so that a message from an earlier failed call does not survive a
            // successful one.
            ValidationMessage = "";
            if( this.Description == null )
            {
                ValidationMessage = "Brak opisu pliku.";
                return false;
            }

            if (this.Extension == null)
            {
                ValidationMessage = "Wybrany plik ma błędne rozszerzenie.";
                return false;
            }

            if (Picture != null && Picture.Length > 15999999)
            {
                ValidationMessage = "Wybrany plik przekracza dopuszczalny rozmiar 15 MB.";
                return false;
            }

            // Stamped only after every check has passed, so a rejected record keeps its previous
            // modification data.
            this.ModifiedDate = DateTime.Now;
            this.ModifiedBy = Globals.BISession.UserInfo.CurrentUserData.UserCode;

            return true;
        }

        private int fID;
        /// <summary>
        /// The key is generated when the object is first saved, not when it is constructed.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue("ID", ref fID, value); }
        }

        private ProductionReceipt fReceiptID;
        /// <summary>
        /// The named index serves lookups of all attachments of one receipt. XPO pairs this
        /// reference with the member on ProductionReceipt that declares the same association name.
        /// </summary>
        [Indexed(Name = "iReceiptID_ProductionReceiptAttachments")]
        [Association("ProductionReceiptAttachmentsReferencesProductionReceipt")]
        public ProductionReceipt ReceiptID
        {
            get { return fReceiptID; }
            set { SetPropertyValue("ReceiptID", ref fReceiptID, value); }
        }

        private string fDescription;
        [Size(255)]
        public string Description
        {
            get { return fDescription; }
            set { SetPropertyValue("Description", ref fDescription, value); }
        }

        private byte[] fPicture;
        /// <summary>
        /// Unlimited size maps to a large binary column; the only cap is the byte check in
        /// Validate.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [MemberDesignTimeVisibility(true)]
        public byte[] Picture
        {
            get { return fPicture; }
            set { SetPropertyValue("Picture", ref fPicture, value); }
        }

        private string fExtension;
        [Size(50)]
        public string Extension
        {
            get { return fExtension; }
            set { SetPropertyValue("Extension", ref fExtension, value); }
        }

        private string fLink;
        [Size(SizeAttribute.Unlimited)]
        public string Link
        {
            get { return fLink; }
            set { SetPropertyValue("Link", ref fLink, value); }
        }

        private int fPictureType;
        public int PictureType
        {
            get { return fPictureType; }
            set { SetPropertyValue("PictureType", ref fPictureType, value); }
        }

        private string fCreatedBy;
        [Size(128)]
        public string CreatedBy
        {
            get { return fCreatedBy; }
            set { SetPropertyValue("CreatedBy", ref fCreatedBy, value); }
        }

        private DateTime fCreateDate;
        public DateTime CreateDate
        {
            get { return fCreateDate; }
            set { SetPropertyValue("CreateDate", ref fCreateDate, value); }
        }

        private string fModifiedBy;
        [Size(128)]
        public string ModifiedBy
        {
            get { return fModifiedBy; }
            set { SetPropertyValue("ModifiedBy", ref fModifiedBy, value); }
        }

        private DateTime fModifiedDate;
        public DateTime ModifiedDate
        {
            get { return fModifiedDate; }
            set { SetPropertyValue("ModifiedDate", ref fModifiedDate, value); }
        }

        private ProductionAttachmentsGroup fGroupID;
        [Association("ProductionReceiptAttachmentsReferencesProductionAttachmentsGroup")]
        public ProductionAttachmentsGroup GroupID
        {
            get
            {
                return fGroupID;
            }
            set
            {
                SetPropertyValue<ProductionAttachmentsGroup>("GroupID", ref fGroupID, value);
            }
        }

        /// <summary>
        /// Runs only when a new object is created in code, not when one is loaded from the
        /// database, so CreateDate and CreatedBy are set once and later saves leave them alone.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            this.CreateDate = DateTime.Now;
            this.CreatedBy = Globals.BISession.UserInfo.CurrentUserData.UserCode;
        }

        /// <summary>
        /// Deleted objects also pass through OnSaving during commit, so validation is skipped for
        /// them and an incomplete record can still be removed. Throwing here aborts the commit and
        /// carries the ValidationMessage text to the caller.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();
            if (!this.IsDeleted)
            {
                if (!Validate())
                {
                    throw new ValidationError(ValidationMessage);
                }
            }
        }
    }
}
