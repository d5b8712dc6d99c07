/*
 * Stores one attachment of a production order operation as an XPO row, like the other attachment
 * records, but it checks its data before each save. On a save, OnSaving calls Validate unless the
 * object is being deleted. Validate stops at the first failing check and puts its message into
 * ValidationMessage. OnSaving then throws ValidationError with that message, which aborts the
 * save. When every check passes, Validate also stamps the modification time and user, so audit
 * stamping happens inside validation rather than directly in OnSaving.
 */
using System;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.BaseObjects;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Deleting the object removes its row outright, with no deferred-deletion marking.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionOrderOperationAttachments : XPCustomObject
    {
        #region Private Fields
        int fID;
        ProductionOrderOperation fOrderOperationID;
        string fDescription;
        byte[] fPicture;
        string fExtension;
        string fLink;
        int fPictureType;
        string fCreatedBy;
        DateTime fCreateDate;
        string fModifiedBy;
        DateTime fModifiedDate;
        ProductionAttachmentsGroup fGroupID;
        #endregion

        #region Public Properties

        #region Id
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }
        #endregion        

        #region OrderOperation
        /// <summary>
        /// Unlike the order and operation attachment classes, this reference carries no Indexed
        /// attribute.
        /// </summary>
        [Association("ProductionOrderOperationAttachmentsReferencesProductionOrderOperation")]
        public ProductionOrderOperation OrderOperationID
        {
            get { return fOrderOperationID; }
            set { SetPropertyValue<ProductionOrderOperation>("OrderOperationID", ref fOrderOperationID, value); }
        }
        #endregion

        #region Description
        [Size(255)]
        public string Description
        {
            get { return fDescription; }
            set { SetPropertyValue<string>("Description", ref fDescription, value); }
        }
        #endregion

        #region Picture
        [Size(SizeAttribute.Unlimited), MemberDesignTimeVisibility(true)]
        public byte[] Picture
        {
            get { return fPicture; }
            set { SetPropertyValue<byte[]>("Picture", ref fPicture, value); }
        }
        #endregion

        #region Extension
        [Size(50)]
        public string Extension
        {
            get { return fExtension; }
            set { SetPropertyValue<string>("Extension", ref fExtension, value); }
        }
        #endregion

        #region Link
        [Size(SizeAttribute.Unlimited)]
        public string Link
        {
            get { return fLink; }
            set { SetPropertyValue<string>("Link", ref fLink, value); }
        }
        #endregion

        #region PictureType
        public int PictureType
        {
            get { return fPictureType; }
            set { SetPropertyValue<int>("PictureType", ref fPictureType, value); }
        }
        #endregion

        #region CreatedBy
        [Size(128)]
        public string CreatedBy
        {
            get { return fCreatedBy; }
            set { SetPropertyValue<string>("CreatedBy", ref fCreatedBy, value); }
        }
        #endregion

        #region Created
        public DateTime CreateDate
        {
            get { return fCreateDate; }
            set { SetPropertyValue<DateTime>("CreateDate", ref fCreateDate, value); }
        }
        #endregion

        #region ModifiedBy
        [Size(128)]
        public string ModifiedBy
        {
            get { return fModifiedBy; }
            set { SetPropertyValue<string>("ModifiedBy", ref fModifiedBy, value); }
        }
        #endregion

        #region Modified
        public DateTime ModifiedDate
        {
            get { return fModifiedDate; }
            set { SetPropertyValue<DateTime>("ModifiedDate", ref fModifiedDate, value); }
        }
        #endregion

        #region Group
        [Association("ProductionOrderOperationAttachmentsReferencesProductionAttachmentsGroup")]
        public ProductionAttachmentsGroup GroupID
        {
            get { return fGroupID; }
            set { SetPropertyValue<ProductionAttachmentsGroup>("GroupID", ref fGroupID, value); }
        }
        #endregion

        #endregion

        #region code managment

        /// <summary>
        /// The field is not persisted and holds the message of the last failed Validate call. After
        /// a passing call it holds an empty string.
        /// </summary>
        [NonPersistent]
        public string ValidationMessage = "";

        public ProductionOrderOperationAttachments(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// The checks run in a fixed order, and the first one that fails decides the message. Null
        /// Description fails, but an empty string passes, because only null is tested. Null
        /// Extension fails next. A null Picture passes, while content of 16,000,000 bytes fails and
        /// 15,999,999 bytes passes. A successful call changes ModifiedDate and ModifiedBy, so
        /// calling it outside a save still marks the object as modified.
        /// </summary>
        public bool Validate()
        {
            // Clears any earlier message so that a passing call does not leave a stale one.
            ValidationMessage = "";
            if (Description == null)
            {
                ValidationMessage = "Brak opisu pliku.";
                return false;
            }
            if (Extension == null)
            {
                ValidationMessage = "Wybrany plik ma błędne rozszerzenie.";
                return false;
            }
            if (Picture != null && Picture.Length > 15999999)
            {
                ValidationMessage = "Wybrany plik przekracza dopuszczalny rozmiar 15 MB.";
                return false;
            }

            // Only reached when all checks pass, so a rejected save leaves the earlier
            // modification stamps as they were.
            ModifiedDate = System.DateTime.Now;
            ModifiedBy = Globals.BISession.UserInfo.CurrentUserData.UserCode;

            return true;
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // AfterConstruction runs only for new instances, so loaded rows keep their stored
            // creation stamp.
            this.CreateDate = System.DateTime.Now;
            this.CreatedBy = Globals.BISession.UserInfo.CurrentUserData.UserCode;
        }

        protected override void OnSaving()
        {
            base.OnSaving();
            // Deleted objects skip validation, so a row with missing data can still be deleted
            // without throwing.
            if (!IsDeleted)
            {
                if (!Validate())
                {
                    // Throwing from OnSaving stops the commit, and the caller receives the first
                    // failing check's message.
                    throw new BaseObjects.ValidationError(ValidationMessage);
                }
            }
        }

        #endregion code managment
    }
}
