/*
 * Maps the SSCommon.STPersons table of person records. A row holds name parts, a birth date,
 * several identifier columns, a free-text note, and contact and banking links held as Guids. It
 * also holds data-source text fields, consent flags, two st_ prefixed columns and anonymization
 * flags. The class only maps columns and sets no defaults. The only constraints it declares are
 * database indexes, one of which is unique.
 */
using System;
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// With physical deletes and no optimistic locking, concurrent edits to the same row are not
    /// detected, and the last commit overwrites earlier ones.
    /// </summary>
    [DeferredDeletion(false)]
    [OptimisticLocking(false)]
    [Persistent("SSCommon.STPersons")]
    public class STPersons : XPCustomObject
    {
        public STPersons(Session session) : base(session) { }
        public override void AfterConstruction() { base.AfterConstruction(); }

        int fId;
        [Key(true)]
        public int Id
        {
            get { return fId; }
            set { SetPropertyValue("Id", ref fId, value); }
        }

        string fFirstname;
        [Size(50)]
        public string Firstname
        {
            get { return fFirstname; }
            set { SetPropertyValue("Firstname", ref fFirstname, value); }
        }

        string fSecondName;
        [Size(50)]
        public string SecondName
        {
            get { return fSecondName; }
            set { SetPropertyValue("SecondName", ref fSecondName, value); }
        }

        string fSurname;
        /// <summary>
        /// A non-unique index, so several persons may share a surname; it serves lookups by
        /// surname.
        /// </summary>
        [Indexed(Name = "IDX_Surname")]
        [Size(50)]
        public string Surname
        {
            get { return fSurname; }
            set { SetPropertyValue("Surname", ref fSurname, value); }
        }

        DateTime fBirthDate;
        public DateTime BirthDate
        {
            get { return fBirthDate; }
            set { SetPropertyValue("BirthDate", ref fBirthDate, value); }
        }

        Guid fGuid;
        /// <summary>
        /// The only unique index in this class. Saving a row whose Guid matches that of an existing
        /// row fails at the database on commit.
        /// </summary>
        [Indexed(Name = "UC_Persons_Guid", Unique = true)]
        public Guid Guid
        {
            get { return fGuid; }
            set { SetPropertyValue("Guid", ref fGuid, value); }
        }

        string fStringIdent;
        /// <summary>
        /// StringIdent has no Size attribute, so it uses XPO's default string size, unlike the two
        /// 64-character dual identifiers below.
        /// </summary>
        [Indexed(Name = "IDX_StringIdent")]
        public string StringIdent
        {
            get { return fStringIdent; }
            set { SetPropertyValue("StringIdent", ref fStringIdent, value); }
        }

        string fDualStringIdent1;
        [Indexed(Name = "IDX_DualStringIdent1")]
        [Size(64)]
        public string DualStringIdent1
        {
            get { return fDualStringIdent1; }
            set { SetPropertyValue("DualStringIdent1", ref fDualStringIdent1, value); }
        }

        string fDualStringIdent2;
        [Indexed(Name = "IDX_DualStringIdent2")]
        [Size(64)]
        public string DualStringIdent2
        {
            get { return fDualStringIdent2; }
            set { SetPropertyValue("DualStringIdent2", ref fDualStringIdent2, value); }
        }

        string fNote;
        [Size(SizeAttribute.Unlimited)]
        public string Note
        {
            get { return fNote; }
            set { SetPropertyValue("Note", ref fNote, value); }
        }

        Guid fContactGuid;
        /// <summary>
        /// ContactGuid, BankingInfoGuid and MainElement are bare Guids, not references. XPO neither
        /// loads the records they point to nor checks that those records exist; the indexes only
        /// speed up lookups.
        /// </summary>
        [Indexed(Name = "IDX_ContactGuid")]
        public Guid ContactGuid
        {
            get { return fContactGuid; }
            set { SetPropertyValue("ContactGuid", ref fContactGuid, value); }
        }

        Guid fBankingInfoGuid;
        [Indexed(Name = "IDX_BankingInfoGuid")]
        public Guid BankingInfoGuid
        {
            get { return fBankingInfoGuid; }
            set { SetPropertyValue("BankingInfoGuid", ref fBankingInfoGuid, value); }
        }

        string fDataSourceName;
        /// <summary>
        /// No Size attribute here either, so DataSourceName and DataSourceAddress take XPO's
        /// default string size.
        /// </summary>
        public string DataSourceName
        {
            get { return fDataSourceName; }
            set { SetPropertyValue("DataSourceName", ref fDataSourceName, value); }
        }

        string fDataSourceAddress;
        public string DataSourceAddress
        {
            get { return fDataSourceAddress; }
            set { SetPropertyValue("DataSourceAddress", ref fDataSourceAddress, value); }
        }

        bool fDataProcessingAgree;
        /// <summary>
        /// The consent flags are plain bools, false on a new object until set; no logic in this
        /// class reacts to them.
        /// </summary>
        public bool DataProcessingAgree
        {
            get { return fDataProcessingAgree; }
            set { SetPropertyValue("DataProcessingAgree", ref fDataProcessingAgree, value); }
        }

        bool fDataMarketingProcessingAgree;
        public bool DataMarketingProcessingAgree
        {
            get { return fDataMarketingProcessingAgree; }
            set { SetPropertyValue("DataMarketingProcessingAgree", ref fDataMarketingProcessingAgree, value); }
        }

        System.Guid fMainElement;
        [Indexed(Name = "IDX_MainElement")]
        public System.Guid MainElement
        {
            get { return fMainElement; }
            set { SetPropertyValue<System.Guid>("MainElement", ref fMainElement, value); }
        }

        DateTime fst_last_modified;
        public DateTime st_last_modified
        {
            get { return fst_last_modified; }
            set { SetPropertyValue("st_last_modified", ref fst_last_modified, value); }
        }

        byte[] fst_shadowdata;
        /// <summary>
        /// Stored as an unlimited binary column; this class neither reads nor interprets its
        /// content.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [MemberDesignTimeVisibility(true)]
        public byte[] st_shadowdata
        {
            get { return fst_shadowdata; }
            set { SetPropertyValue("st_shadowdata", ref fst_shadowdata, value); }
        }
    
        bool fExcludedFromAnonymization;
        /// <summary>
        /// Like the consent flags, the anonymization flags are only stored, and nothing here keeps
        /// them in step with the other columns.
        /// </summary>
        public bool ExcludedFromAnonymization
        {
            get { return fExcludedFromAnonymization; }
            set { SetPropertyValue("ExcludedFromAnonymization", ref fExcludedFromAnonymization, value); }
        }

        bool fAnonymized;
        public bool Anonymized
        {
            get { return fAnonymized; }
            set { SetPropertyValue("Anonymized", ref fAnonymized, value); }
        }
    }
}
