using System;
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Stores a label definition in the MF.ProductionProductLabel table. The label has a code, a
    /// name, binary file content, a group, a default flag, a comment and an active flag. It is
    /// linked to ProductionInventoryItemGroup rows through a named association. As an XPLiteObject
    /// it has no deferred deletion and no optimistic lock column. The constructor sets the Group
    /// property to a fixed default text.
    /// </summary>
    [Persistent("MF.ProductionProductLabel")]
    public class ProductionProductLabel : XPLiteObject
    {
        private int fId;
        private string fCode;
        private string fName;
        private Byte[] fFile;
        private string fGroup;
        /// <summary>
        /// Stored as set. Nothing here ensures that only one label per group carries the default
        /// flag.
        /// </summary>
        private bool fIsDefaultForSelectedGroup;
        private string fComment;
        private bool fActive;
        #region Properties
        [Key(true)]
        public int Id { get { return fId; } set { SetPropertyValue("Id", ref fId, value); } }

        [Size(SizeAttribute.Unlimited)]
        public string Code { get { return fCode; } set { SetPropertyValue("Code", ref fCode, value); } }

        [Size(SizeAttribute.Unlimited)]
        public string Name { get { return fName; } set { SetPropertyValue("Name", ref fName, value); } }
        /// <summary>
        /// The file content goes in an unlimited binary column, and no size or format is checked.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [MemberDesignTimeVisibility(true)]
        public byte[] File { get { return fFile; } set { SetPropertyValue("File", ref fFile, value); } }

        [Size(SizeAttribute.Unlimited)]
        public string Group { get { return fGroup; } set { SetPropertyValue("Group", ref fGroup, value); } }

        public bool IsDefaultForSelectedGroup { get { return fIsDefaultForSelectedGroup; } set { SetPropertyValue("IsDefaultForSelectedGroup", ref fIsDefaultForSelectedGroup, value); } }

        [Size(SizeAttribute.Unlimited)]
        public string Comment { get { return fComment; } set { SetPropertyValue("Comment", ref fComment, value); } }

        public bool Active { get { return fActive; } set { SetPropertyValue("Active", ref fActive, value); } }
        /// <summary>
        /// XPO loads the collection on first access. The association name must match the one
        /// declared on ProductionInventoryItemGroup.
        /// </summary>
        [Association("ProductionInventoryItemGroupReferencesProductionProductLabel")]
        public XPCollection<ProductionInventoryItemGroup> ProductionInventoryItemGroups { get { return GetCollection<ProductionInventoryItemGroup>("ProductionInventoryItemGroups"); } }
        #endregion

        public ProductionProductLabel(Session session)
            : base(session)
        {
            // The constructor also runs when XPO loads a stored row, and the loaded Group value
            // then replaces this default. For new objects the default stays until it is changed.
            Group = "Etykieta";
        }

        public override void AfterConstruction() { base.AfterConstruction(); }

    }
}
