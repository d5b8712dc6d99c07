/*
 * Stores a file attached to a production receipt operation, with the same shape as the receipt
 * attachment class: file bytes, extension, description, optional link and audit stamps. It is tied
 * to a ProductionReceiptOperation and optionally to a ProductionAttachmentsGroup. New objects get
 * creation stamps in AfterConstruction. Each save of an object that is not being deleted runs
 * Validate from OnSaving. Validate either stamps modification data, or leaves a reason in
 * ValidationMessage so that OnSaving throws a ValidationError and the commit fails.
 */
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.BaseObjects;
using System;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Rows are deleted physically rather than kept with a deletion mark.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionReceiptOperationAttachments : XPCustomObject
    {
        public ProductionReceiptOperationAttachments(Session session) : base(session)
        {
        }

        /// <summary>
        /// NonPersistent keeps XPO from mapping this public field to a column. It holds only the
        /// reason from the latest Validate call.
        /// </summary>
        [NonPersistent]
        public string ValidationMessage = "";

        /// <summary>
        /// Returns false on the first failing rule, in this order: null Description, null
        /// Extension, then a Picture above 15999999 bytes. Only null is rejected, so empty strings
        /// pass, and a missing Picture skips the size rule. For instance, a 15,999,999-byte file is
        /// accepted and one byte more is rejected. Passing validation writes ModifiedDate and
        /// ModifiedBy even if no save follows.
        /// </summary>
        public bool Validate()
        {
            // Reset before the checks, so that a success never leaves an old failure message
            // behind.
            ValidationMessage = "";
            if (this.Description == null)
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

            // Modification stamps come last, so a rejected record keeps its earlier values.
            this.ModifiedDate = DateTime.Now;
            this.ModifiedBy = Globals.BISession.UserInfo.CurrentUserData.UserCode;

            return true;
        }

        private int fID;
        /// <summary>
        /// The key value is generated when the object is first saved.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue("ID", ref fID, value); }
        }

        private ProductionReceiptOperation fReceiptOperationID;
        /// <summary>
        /// Unlike the receipt attachment reference, this one carries no explicit index. XPO expects
        /// the other end of the association to declare the same association name.
        /// </summary>
        [Association("ProductionReceiptOperationAttachmentsReferencesProductionReceiptOperation")]
        public ProductionReceiptOperation ReceiptOperationID
        {
            get { return fReceiptOperationID; }
            set { SetPropertyValue("ReceiptOperationID", ref fReceiptOperationID, value); }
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
        /// No size limit at the column level; Validate enforces the 15999999-byte cap.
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
        [Association("ProductionReceiptOperationAttachmentsReferencesProductionAttachmentsGroup")]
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
        /// Called for newly created objects only, not on load, so the creation stamps are written
        /// once from the current user code.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            this.CreateDate = DateTime.Now;
            this.CreatedBy = Globals.BISession.UserInfo.CurrentUserData.UserCode;
        }

        /// <summary>
        /// Objects being deleted also reach OnSaving during commit, so validation is skipped for
        /// them. A failed check throws and stops the whole commit.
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
