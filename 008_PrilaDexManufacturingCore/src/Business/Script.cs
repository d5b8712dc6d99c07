/*
 * Maps the Common.Scripts table. Each row keeps a script's body and its using lines as UTF-8
 * bytes, along with name, type, module, description, version, Guid and modification data. The two
 * helper methods convert between those byte columns and editable text. Callers read EditableBody
 * or Usings through GetStringFromBytes and write edited text back through GetBytesFromString.
 * AfterConstruction sets nothing, so dates, version and Guid stay at their defaults until a caller
 * assigns them.
 */
using DevExpress.Xpo;
using System;
using System.Text;

namespace PrilaDex.Manufacturing.Core.Business
{
    [Persistent("Common.Scripts")]
    public class Script : XPLiteObject
    {
        public Script(Session session) : base(session) { }
        public override void AfterConstruction() { base.AfterConstruction(); }
        /// <summary>
        /// Decodes with UTF-8, and invalid byte sequences become replacement characters instead of
        /// raising an error. A null array throws ArgumentNullException. The method uses no instance
        /// state.
        /// </summary>
        public string GetStringFromBytes(byte[] bytes)
        {
            return Encoding.UTF8.GetString(bytes);
        }
        /// <summary>
        /// The inverse of GetStringFromBytes. A two-byte character such as é becomes 0xC3 0xA9, so
        /// the byte length can exceed the text length. A null string throws ArgumentNullException.
        /// </summary>
        public byte[] GetBytesFromString(string editableBody)
        {
            return Encoding.UTF8.GetBytes(editableBody);
        }
        int fId;
        [Key(true)]
        public int Id
        {
            get { return fId; }
            set { SetPropertyValue("Id", ref fId, value); }
        }

        string fName;
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue("Name", ref fName, value); }
        }

        string fType;
        public string Type
        {
            get { return fType; }
            set { SetPropertyValue("Type", ref fType, value); }
        }

        string fModule;
        [Size(50)]
        public string Module
        {
            get { return fModule; }
            set { SetPropertyValue("Module", ref fModule, value); }
        }

        byte[] fEditableBody;
        /// <summary>
        /// Unlimited binary columns hold the encoded text, so a script body has no length cap from
        /// the mapping.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [MemberDesignTimeVisibility(true)]
        public byte[] EditableBody
        {
            get { return fEditableBody; }
            set { SetPropertyValue("EditableBody", ref fEditableBody, value); }
        }

        byte[] fUsings;
        [Size(SizeAttribute.Unlimited)]
        [MemberDesignTimeVisibility(true)]
        public byte[] Usings
        {
            get { return fUsings; }
            set { SetPropertyValue("Usings", ref fUsings, value); }
        }

        DateTime fCreateDate;
        public DateTime CreateDate
        {
            get { return fCreateDate; }
            set { SetPropertyValue("CreateDate", ref fCreateDate, value); }
        }

        DateTime fLastModificationDate;
        public DateTime LastModificationDate
        {
            get { return fLastModificationDate; }
            set { SetPropertyValue("LastModificationDate", ref fLastModificationDate, value); }
        }

        string fModificatedBy;
        /// <summary>
        /// Free text, with no size attribute, so it takes XPO's default string size.
        /// </summary>
        public string ModificatedBy
        {
            get { return fModificatedBy; }
            set { SetPropertyValue("ModificatedBy", ref fModificatedBy, value); }
        }

        string fDescription;
        [Size(SizeAttribute.Unlimited)]
        public string Description
        {
            get { return fDescription; }
            set { SetPropertyValue("Description", ref fDescription, value); }
        }

        int fVersion;
        public int Version
        {
            get { return fVersion; }
            set { SetPropertyValue("Version", ref fVersion, value); }
        }

        Guid fGuid;
        public Guid Guid
        {
            get { return fGuid; }
            set { SetPropertyValue("Guid", ref fGuid, value); }
        }

        bool fDebugMode;
        /// <summary>
        /// ColumnDefaultValue gives existing rows false when XPO adds this column to a table that
        /// already holds data.
        /// </summary>
        [ColumnDefaultValue(false)]
        public bool DebugMode
        {
            get { return fDebugMode; }
            set { SetPropertyValue("DebugMode", ref fDebugMode, value); }
        }
    }
}
