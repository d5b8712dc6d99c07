/*
 * Stores one attachment of a production order as an XPO row: binary content with its extension, a
 * text link, a description, an optional group and audit stamps. New objects are stamped with the
 * creation time and user in AfterConstruction. Every save then refreshes the modification time and
 * user in OnSaving. No content is validated at any point, so any value that fits the column sizes
 * is saved.
 */
using System;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.BaseObjects;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Deleting the object removes its row immediately instead of flagging it as deleted.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionOrderAttachments : XPCustomObject
    {
        #region Private Fields
        int fID;
        ProductionOrder fOrderID;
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
        /// <summary>
        /// The key is assigned by the database on the first commit and reads 0 before that.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }
        #endregion        

        #region Order
        /// <summary>
        /// The named index serves queries that fetch all attachments of one order.
        /// </summary>
        [Indexed(Name = "iOrderID_ProductionOrderAttachments")]
        [Association("ProductionOrderAttachmentsReferencesProductionOrder")]
        public ProductionOrder OrderID
        {
            get { return fOrderID; }
            set { SetPropertyValue<ProductionOrder>("OrderID", ref fOrderID, value); }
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
        /// <summary>
        /// Stored as an unlimited binary column. No length check is made here, so the database
        /// column is the only bound.
        /// </summary>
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
        /// <summary>
        /// An unlimited text column, kept separately from the binary content.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string Link
        {
            get { return fLink; }
            set { SetPropertyValue<string>("Link", ref fLink, value); }
        }
        #endregion

        #region PictureType
        /// <summary>
        /// This class neither interprets nor restricts the integer value.
        /// </summary>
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
        /// <summary>
        /// The group reference is optional, and saving with a null group is allowed.
        /// </summary>
        [Association("ProductionOrderAttachmentsReferencesProductionAttachmentsGroup")]
        public ProductionAttachmentsGroup GroupID
        {
            get { return fGroupID; }
            set { SetPropertyValue<ProductionAttachmentsGroup>("GroupID", ref fGroupID, value); }
        }
        #endregion

        #endregion

        public ProductionOrderAttachments(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // Stamped only for new objects, because XPO does not call AfterConstruction when it
            // loads an existing row.
            this.CreateDate = System.DateTime.Now;
            this.CreatedBy = Globals.BISession.UserInfo.CurrentUserData.UserCode;
        }

        protected override void OnSaving()
        {
            base.OnSaving();
            // OnSaving runs before each save, so these stamps reflect the latest save, the very
            // first one included.
            this.ModifiedDate = System.DateTime.Now;
            this.ModifiedBy = Globals.BISession.UserInfo.CurrentUserData.UserCode;
        }
    }
}
