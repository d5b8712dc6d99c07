/*
 * Maps the HM.KH table to an XPO object whose C# property names differ from the column names given
 * in Persistent. Identity is a database-generated integer id. Code and name have indexes, and the
 * audit fields hold user IDs and timestamps. ProductionSitesCollection lists the ProductionSites
 * rows that point back through the shared association name. Each setter uses SetPropertyValue, so
 * XPO sees every change before commit.
 */
using DevExpress.Xpo;
using System;

namespace PrilaDex.Manufacturing.Core.Business
{
	[Persistent("HM.KH")]
	public class HM_KH : XPLiteObject
	{
		public HM_KH(Session session) : base(session) { }
		public override void AfterConstruction() { base.AfterConstruction(); }

		private int fID;
		/// <summary>
		/// Key(true) makes the id generated on insert, so a new object's ID stays 0 until it is
		/// saved.
		/// </summary>
		[Key(true), Persistent("id")]
		public int ID
		{
			get { return fID; }
			set { SetPropertyValue<int>("ID", ref fID, value); }
		}

		private bool fActive;
		[Persistent("aktywny")]
		public bool Active
		{
			get { return fActive; }
			set { SetPropertyValue<bool>("Active", ref fActive, value); }
		}

		private string fCode;
		/// <summary>
		/// The unique index covers the kod column only, so two rows with the same Code cannot be
		/// committed; a duplicate fails in the database at save time. Size(40) sets the column
		/// length.
		/// </summary>
		[Indexed(Unique = true, Name = "UC_KH_TYP_KOD")]
		[Size(40), Persistent("kod")]
		public string Code
		{
			get { return fCode; }
			set { SetPropertyValue<string>("Code", ref fCode, value); }
		}

		private string fName;
		[Indexed(Unique = false, Name = "IDX_KH_TYP_NAZWA")]
		[Size(150), Persistent("nazwa")]
		public string Name
		{
			get { return fName; }
			set { SetPropertyValue<string>("Name", ref fName, value); }
		}

		private int fCreatedBy;
		[Persistent("createdBy")]
		public int CreatedBy
		{
			get { return fCreatedBy; }
			set { SetPropertyValue<int>("CreatedBy", ref fCreatedBy, value); }
		}

		private DateTime fCreatedDate;
		[Persistent("createdDate")]
		public DateTime CreatedDate
		{
			get { return fCreatedDate; }
			set { SetPropertyValue<DateTime>("CreatedDate", ref fCreatedDate, value); }
		}

		private int fModifiedBy;
		[Persistent("modifiedBy")]
		public int ModifiedBy
		{
			get { return fModifiedBy; }
			set { SetPropertyValue<int>("ModifiedBy", ref fModifiedBy, value); }
		}

		private DateTime fModifiedDate;
		[Persistent("modifiedDate")]
		public DateTime ModifiedDate
		{
			get { return fModifiedDate; }
			set { SetPropertyValue<DateTime>("ModifiedDate", ref fModifiedDate, value); }
		}

		private Int16 fType;
		[Persistent("typ")]
		public Int16 Type
		{
			get { return fType; }
			set { SetPropertyValue<Int16>("Type", ref fType, value); }
		}

		private Int16 fFlag;
		[Persistent("flag")]
		public Int16 Flag
		{
			get { return fFlag; }
			set { SetPropertyValue<Int16>("Flag", ref fFlag, value); }
		}

		/// <summary>
		/// The ProductionSites class must declare the same association name on its reference to
		/// HM_KH for XPO to pair the two ends.
		/// </summary>
		[Association("ProductionSitesReferencesHM_KH")]
		public XPCollection<ProductionSites> ProductionSitesCollection
		{
			// GetCollection loads the related rows on first access and keeps them in the session.
			get { return GetCollection<ProductionSites>("ProductionSitesCollection"); }
		}
	}
}
