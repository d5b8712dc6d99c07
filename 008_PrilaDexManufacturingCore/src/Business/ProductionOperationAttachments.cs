/*
 * Stores one attachment of a production operation as an XPO row: binary content with its
 * extension, a text link, a description, an optional group and audit stamps. XPO builds each
 * instance through the Session constructor. For a new object only, AfterConstruction stamps the
 * creation time and user. OnSaving then stamps the modification time and user before every save,
 * including the first one. Every property setter goes through SetPropertyValue, so XPO tracks each
 * change and saves it with the next commit.
 */
using System;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.BaseObjects;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// With deferred deletion off, deleting this object removes its row outright instead of marking
    /// it as deleted and keeping it.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionOperationAttachments : XPCustomObject
    {
        #region Private Fields
        int fID;
        ProductionOperation fOperationID;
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
        /// The key is generated by the database, so a new object reads 0 here until its first
        /// commit assigns the real identity.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }
        #endregion    

        #region Operation
        /// <summary>
        /// The named index supports lookups of attachments by operation, and the association name
        /// must match the one used on the operation's side.
        /// </summary>
        [Indexed(Name = "iOperationID_ProductionOperationAttachments")]
        [Association("ProductionOperationAttachmentsReferencesProductionOperation")]
        public ProductionOperation OperationID
        {
            get { return fOperationID; }
            set { SetPropertyValue<ProductionOperation>("OperationID", ref fOperationID, value); }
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
        /// The content is stored in an unlimited binary column, and this class checks no size when
        /// it is set or saved.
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
        /// The text has no length limit and is stored independently of Picture, so a row may hold a
        /// link, content, both or neither.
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
        /// This class gives the integer no meaning or range and stores it as set.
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
        /// The group is optional and can stay null, because nothing here requires it before a save.
        /// </summary>
        [Association("ProductionOperationAttachmentsReferencesProductionAttachmentsGroup")]
        public ProductionAttachmentsGroup GroupID
        {
            get { return fGroupID; }
            set { SetPropertyValue<ProductionAttachmentsGroup>("GroupID", ref fGroupID, value); }
        }
        #endregion

        #endregion

        /// <summary>
        /// XPO calls this constructor both for new objects and for rows it loads, so it sets
        /// nothing itself.
        /// </summary>
        public ProductionOperationAttachments(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // DateTime.Now gives local machine time. Because AfterConstruction runs only for newly
            // created objects, a reload keeps the stored creation stamp.
            this.CreateDate = System.DateTime.Now;
            this.CreatedBy = Globals.BISession.UserInfo.CurrentUserData.UserCode;
        }

        protected override void OnSaving()
        {
            base.OnSaving();
            // This runs before every save, so a freshly created record is given ModifiedDate and
            // ModifiedBy on its first commit as well.
            this.ModifiedDate = System.DateTime.Now;
            this.ModifiedBy = Globals.BISession.UserInfo.CurrentUserData.UserCode;
        }
    }
}
