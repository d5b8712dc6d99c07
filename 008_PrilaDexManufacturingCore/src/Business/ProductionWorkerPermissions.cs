/*
 * Stores one row of on/off permission flags, keyed to a worker id and a group id. The flags cover
 * inventory movements and their corrections, BOM handling, attachments, label printing and order
 * handling. The class only stores these flags and checks none of them itself. A new object starts
 * with every flag false, since AfterConstruction sets nothing.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Rows are physically deleted, so the table needs no deletion-marker column.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionWorkerPermissions : XPCustomObject
    {
        public ProductionWorkerPermissions(Session session) : base(session) { }
        public override void AfterConstruction() { base.AfterConstruction(); }

        private int fId;
        /// <summary>
        /// Generated key, assigned when the object is first saved.
        /// </summary>
        [Key(true)]
        public int Id
        {
            get { return fId; }
            set { SetPropertyValue("Id", ref fId, value); }
        }

        private int fWorkerId;
        /// <summary>
        /// WorkerId and GroupId are plain integers rather than references. XPO therefore enforces
        /// no relation for them, and this class does not stop two rows from having the same pair.
        /// </summary>
        public int WorkerId
        {
            get { return fWorkerId; }
            set { SetPropertyValue("WorkerId", ref fWorkerId, value); }
        }

        private int fGroupId;
        public int GroupId
        {
            get { return fGroupId; }
            set { SetPropertyValue("GroupId", ref fGroupId, value); }
        }

        private bool fInventoryIncome;
        /// <summary>
        /// Every permission flag is an independent bool. No flag implies another, so granting a
        /// correction flag, for example, does not grant the base movement flag.
        /// </summary>
        public bool InventoryIncome
        {
            get { return fInventoryIncome; }
            set { SetPropertyValue("InventoryIncome", ref fInventoryIncome, value); }
        }

        private bool fInventoryIssue;
        public bool InventoryIssue
        {
            get { return fInventoryIssue; }
            set { SetPropertyValue("InventoryIssue", ref fInventoryIssue, value); }
        }

        private bool fAttachProductToBom;
        public bool AttachProductToBom
        {
            get { return fAttachProductToBom; }
            set { SetPropertyValue("AttachProductToBom", ref fAttachProductToBom, value); }
        }

        private bool fInventoryIssueCorrection;
        public bool InventoryIssueCorrection
        {
            get { return fInventoryIssueCorrection; }
            set { SetPropertyValue("InventoryIssueCorrection", ref fInventoryIssueCorrection, value); }
        }

        private bool fInventoryIncomeCorrection;
        public bool InventoryIncomeCorrection
        {
            get { return fInventoryIncomeCorrection; }
            set { SetPropertyValue("InventoryIncomeCorrection", ref fInventoryIncomeCorrection, value); }
        }

        private bool fBomTable;
        public bool BomTable
        {
            get { return fBomTable; }
            set { SetPropertyValue("BomTable", ref fBomTable, value); }
        }

        private bool fIncomeInventoryChange;
        public bool IncomeInventoryChange
        {
            get { return fIncomeInventoryChange; }
            set { SetPropertyValue("IncomeInventoryChange", ref fIncomeInventoryChange, value); }
        }

        private bool fIssueInventoryChange;
        public bool IssueInventoryChange
        {
            get { return fIssueInventoryChange; }
            set { SetPropertyValue("IssueInventoryChange", ref fIssueInventoryChange, value); }
        }

        private bool fAttachmentsTechnologyCard;
        public bool AttachmentsTechnologyCard
        {
            get { return fAttachmentsTechnologyCard; }
            set { SetPropertyValue("AttachmentsTechnologyCard", ref fAttachmentsTechnologyCard, value); }
        }

        private bool fAttachmentsOrder;
        public bool AttachmentsOrder
        {
            get { return fAttachmentsOrder; }
            set { SetPropertyValue("AttachmentsOrder", ref fAttachmentsOrder, value); }
        }

        private bool fAttachmentsOperations;
        public bool AttachmentsOperations
        {
            get { return fAttachmentsOperations; }
            set { SetPropertyValue("AttachmentsOperations", ref fAttachmentsOperations, value); }
        }

        private bool fAttachmentPrinting;
        public bool AttachmentPrinting
        {
            get { return fAttachmentPrinting; }
            set { SetPropertyValue("AttachmentPrinting", ref fAttachmentPrinting, value); }
        }

        private bool fChooseProductLabelType;

        public bool ChooseProductLabelType
        {
            get { return fChooseProductLabelType; }
            set { SetPropertyValue("ChooseProductLabelType", ref fChooseProductLabelType, value); }
        }

        private bool fProductLabelPrinting;
        /// <summary>
        /// The database default of 0 means that rows inserted outside XPO, which leave this column
        /// out, read back as false. XPO's own inserts always write the property value. Only this
        /// flag and the four after it carry such a default.
        /// </summary>
        [ColumnDbDefaultValue("((0))")]
        public bool ProductLabelPrinting
        {
            get { return fProductLabelPrinting; }
            set { SetPropertyValue("ProductLabelPrinting", ref fProductLabelPrinting, value); }
        }

        private bool fChangeOrderDueDate;
        [ColumnDbDefaultValue("((0))")]
        public bool ChangeOrderDueDate
        {
            get { return fChangeOrderDueDate; }
            set { SetPropertyValue("ChangeOrderDueDate", ref fChangeOrderDueDate, value); }
        }

        private bool fOperationReporting;
        [ColumnDbDefaultValue("((0))")]
        public bool OperationReporting
        {
            get { return fOperationReporting; }
            set { SetPropertyValue("OperationReporting", ref fOperationReporting, value); }
        }

        private bool fFinishOrder;
        [ColumnDbDefaultValue("((0))")]
        public bool FinishOrder
        {
            get { return fFinishOrder; }
            set { SetPropertyValue("FinishOrder", ref fFinishOrder, value); }
        }

        private bool fInventoryTrash;
        [ColumnDbDefaultValue("((0))")]
        public bool InventoryTrash
        {
            get { return fInventoryTrash; }
            set { SetPropertyValue("InventoryTrash", ref fInventoryTrash, value); }
        }
    }
}
