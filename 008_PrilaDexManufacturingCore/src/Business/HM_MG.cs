/*
 * Maps the HM.MG table to an XPO object with a database-generated integer id; no Persistent names
 * are given, so each column name equals its property name. Most numeric fields start at 0 and
 * strings at null, so a new object saved without assignments writes those values. Two
 * self-references link rows: rodzaj pairs with HM_MGCollection1 and iddokkoryg pairs with
 * HM_MGCollection, so setting either reference on one row adds that row to the matching collection
 * of the referenced row. Two more collections list HM_MZ rows through associations named on that
 * class. Every setter goes through SetPropertyValue so XPO tracks changes.
 */
using DevExpress.Xpo;
using System;
using DevExpress.Persistent.BaseImpl;

namespace PrilaDex.Manufacturing.Core.Business
{
	/// <summary>
	/// The Indices attribute adds a non-unique composite index on typ and kod, in that order, so
	/// lookups filtering by typ alone or typ with kod can use it.
	/// </summary>
	[Persistent("HM.MG")]
	[Indices("typ;kod")] 
	public class HM_MG : XPLiteObject
	{
		public HM_MG(Session session) : base(session) { }
		public override void AfterConstruction() { base.AfterConstruction(); }

		private int fid;
		/// <summary>
		/// Key(true) lets the database assign id on insert; until the first commit a new object's
		/// id is 0.
		/// </summary>
		[Key(true)]
		public int id
		{
			get { return fid; }
			set { SetPropertyValue<int>("id", ref fid, value); }
		}

		/// <summary>
		/// Field initializers such as this 0 are the values a new object carries until set, and XPO
		/// writes them on insert.
		/// </summary>
		private short fflag = 0;
		public short flag
		{
			get { return fflag; }
			set { SetPropertyValue<short>("flag", ref fflag, value); }
		}

		private bool faktywny;
		public bool aktywny
		{
			get { return faktywny; }
			set { SetPropertyValue<bool>("aktywny", ref faktywny, value); }
		}

		private short fsubtyp = 0;
		public short subtyp
		{
			get { return fsubtyp; }
			set { SetPropertyValue<short>("subtyp", ref fsubtyp, value); }
		}

		private short ftyp;
		/// <summary>
		/// This unique index spans typ, kod and bufor, so a code may repeat only when typ or bufor
		/// differs; for example typ 1 with kod A can exist once with bufor 0 and once with bufor 1,
		/// but a second row with typ 1, kod A, bufor 0 fails on commit.
		/// </summary>
		[Indexed("kod;bufor", Unique= true, Name = "UC_MG_TYP_KOD")]
		public short typ
		{
			get { return ftyp; }
			set { SetPropertyValue<short>("typ", ref ftyp, value); }
		}

		private short fznacznik = 0;
		public short znacznik
		{
			get { return fznacznik; }
			set { SetPropertyValue<short>("znacznik", ref fznacznik, value); }
		}

		private HM_MG frodzaj = null;
		/// <summary>
		/// This reference and HM_MGCollection1 form one association, so assigning rodzaj on this
		/// row places it in HM_MGCollection1 of the row it points to.
		/// </summary>
		[Association("HM_MGReferencesHM_MG1")]
		public HM_MG rodzaj
		{
			get { return frodzaj; }
			set { SetPropertyValue<HM_MG>("rodzaj", ref frodzaj, value); }
		}

		private int fkatalog = 0;
		/// <summary>
		/// Several int columns here carry their own non-unique index; they are plain integers, not
		/// XPO references, so no association or collection follows them.
		/// </summary>
		[Indexed(Unique = false, Name = "IDX_MG_KATALOG")]
		public int katalog
		{
			get { return fkatalog; }
			set { SetPropertyValue<int>("katalog", ref fkatalog, value); }
		}
		
		private short finfo = 0;
		public short info
		{
			get { return finfo; }
			set { SetPropertyValue<short>("info", ref finfo, value); }
		}

		private string fkod = null;
		/// <summary>
		/// Size values set the column lengths; for instance Size(40) gives kod forty characters,
		/// Size(5) gives seria five, and Size(4) gives typ_dk and schemat four.
		/// </summary>
		[Size(40)]
		public string kod
		{
			get { return fkod; }
			set { SetPropertyValue<string>("kod", ref fkod, value); }
		}

		private string fseria;
		[Size(5)]
		[Indexed("seriadzial;okres;serianr", Name = "IDX_MG_SERIA")]
		public string seria
		{
			get { return fseria; }
			set { SetPropertyValue<string>("seria", ref fseria, value); }
		}

		private int fserianr = 0;
		public int serianr
		{
			get { return fserianr; }
			set { SetPropertyValue<int>("serianr", ref fserianr, value); }
		}

		private short fokres = 0;
		public short okres
		{
			get { return fokres; }
			set { SetPropertyValue<short>("okres", ref fokres, value); }
		}

		private int fseriadzial = 0;
		public int seriadzial
		{
			get { return fseriadzial; }
			set { SetPropertyValue<int>("seriadzial", ref fseriadzial, value); }
		}

		private string fnazwa = null;
		[Size(40)]
		public string nazwa
		{
			get { return fnazwa; }
			set { SetPropertyValue<string>("nazwa", ref fnazwa, value); }
		}

		private DateTime fdata;
		public DateTime data
		{
			get { return fdata; }
			set { SetPropertyValue<DateTime>("data", ref fdata, value); }
		}

		private DateTime fdatasp;
		public DateTime datasp
		{
			get { return fdatasp; }
			set { SetPropertyValue<DateTime>("datasp", ref fdatasp, value); }
		}

		private string fopis = null;
		[Size(80)]
		public string opis
		{
			get { return fopis; }
			set { SetPropertyValue<string>("opis", ref fopis, value); }
		}

		private int fkhid = 0;
		[Indexed(Unique = false, Name = "IDX_MG_KHID")]
		public int khid
		{
			get { return fkhid; }
			set { SetPropertyValue<int>("khid", ref fkhid, value); }
		}

		private int fkhadid = 0;
		[Indexed(Unique = false, Name = "IDX_MG_KHADID")]
		public int khadid
		{
			get { return fkhadid; }
			set { SetPropertyValue<int>("khadid", ref fkhadid, value); }
		}

		private int fkhdzial = 0;
		[Indexed(Unique = false, Name = "IDX_MG_KHDZIAL")]
		public int khdzial
		{
			get { return fkhdzial; }
			set { SetPropertyValue<int>("khdzial", ref fkhdzial, value); }
		}

		private short fok = 0;
		public short ok
		{
			get { return fok; }
			set { SetPropertyValue<short>("ok", ref fok, value); }
		}

		private short frr = 0;
		public short rr
		{
			get { return frr; }
			set { SetPropertyValue<short>("rr", ref frr, value); }
		}

		private DateTime ftermin;
		public DateTime termin
		{
			get { return ftermin; }
			set { SetPropertyValue<DateTime>("termin", ref ftermin, value); }
		}

		private double fnetto = 0.00;
		public double netto
		{
			get { return fnetto; }
			set { SetPropertyValue<double>("netto", ref fnetto, value); }
		}

		private string fodebrane = null;
		[Size(40)]
		public string odebrane
		{
			get { return fodebrane; }
			set { SetPropertyValue<string>("odebrane", ref fodebrane, value); }
		}

		private string ftyp_dk = null;
		[Size(4)]
		public string typ_dk
		{
			get { return ftyp_dk; }
			set { SetPropertyValue<string>("typ_dk", ref ftyp_dk, value); }
		}

		private short fgrupacen = 0;
		public short grupacen
		{
			get { return fgrupacen; }
			set { SetPropertyValue<short>("grupacen", ref fgrupacen, value); }
		}


		private int frejestrVat;
		[Indexed(Unique = false, Name = "IDX_MG_REJESTRVAT")]
		public int rejestrVat
		{
			get { return frejestrVat; }
			set { SetPropertyValue<int>("rejestrVat", ref frejestrVat, value); }
		}

		private HM_MG fiddokkoryg = null;
		/// <summary>
		/// Paired with HM_MGCollection under the name HM_MGReferencesHM_MG; the row set here lists
		/// this row in its HM_MGCollection.
		/// </summary>
		[Association("HM_MGReferencesHM_MG")]
		public HM_MG iddokkoryg
		{
			get { return fiddokkoryg; }
			set { SetPropertyValue<HM_MG>("iddokkoryg", ref fiddokkoryg, value); }
		}

		private short fexp_fk = 0;
		public short exp_fk
		{
			get { return fexp_fk; }
			set { SetPropertyValue<short>("exp_fk", ref fexp_fk, value); }
		}

		private double fwartoscWz = 0.00;
		public double wartoscWz
		{
			get { return fwartoscWz; }
			set { SetPropertyValue<double>("wartoscWz", ref fwartoscWz, value); }
		}

		private int fmagazyn = 0;
		[Indexed(Unique = false, Name = "IDX_MG_MAGAZYN")]
		public int magazyn
		{
			get { return fmagazyn; }
			set { SetPropertyValue<int>("magazyn", ref fmagazyn, value); }
		}

		private double fprzychod = 0.00;
		public double przychod
		{
			get { return fprzychod; }
			set { SetPropertyValue<double>("przychod", ref fprzychod, value); }
		}

		private double frozchod = 0.00;
		public double rozchod
		{
			get { return frozchod; }
			set { SetPropertyValue<double>("rozchod", ref frozchod, value); }
		}

		private double fwartk = 0.00;
		public double wartk
		{
			get { return fwartk; }
			set { SetPropertyValue<double>("wartk", ref fwartk, value); }
		}

		private string fschemat;
		[Size(4)]
		public string schemat
		{
			get { return fschemat; }
			set { SetPropertyValue<string>("schemat", ref fschemat, value); }
		}

		private short fbufor = 0;
		public short bufor
		{
			get { return fbufor; }
			set { SetPropertyValue<short>("bufor", ref fbufor, value); }
		}

		private short frozlmg = 0;
		public short rozlmg
		{
			get { return frozlmg; }
			set { SetPropertyValue<short>("rozlmg", ref frozlmg, value); }
		}

		private int fsuper = 0;
		public int super
		{
			get { return fsuper; }
			set { SetPropertyValue<int>("super", ref fsuper, value); }
		}

		private short fanulowany = 0;
		public short anulowany
		{
			get { return fanulowany; }
			set { SetPropertyValue<short>("anulowany", ref fanulowany, value); }
		}

		private int fwystawil = 0;
		public int wystawil
		{
			get { return fwystawil; }
			set { SetPropertyValue<int>("wystawil", ref fwystawil, value); }
		}

		private int fcreatedBy = 0;
		public int createdBy
		{
			get { return fcreatedBy; }
			set { SetPropertyValue<int>("createdBy", ref fcreatedBy, value); }
		}

		private DateTime fcreatedDate;
		public DateTime createdDate
		{
			get { return fcreatedDate; }
			set { SetPropertyValue<DateTime>("createdDate", ref fcreatedDate, value); }
		}

		private int fmodifiedBy = 0;
		public int modifiedBy
		{
			get { return fmodifiedBy; }
			set { SetPropertyValue<int>("modifiedBy", ref fmodifiedBy, value); }
		}

		private DateTime fmodifiedDate;
		public DateTime modifiedDate
		{
			get { return fmodifiedDate; }
			set { SetPropertyValue<DateTime>("modifiedDate", ref fmodifiedDate, value); }
		}

		private short fstatusRDF = 0;
		/// <summary>
		/// ColumnDbDefaultValue only shapes the column default when XPO creates or updates the
		/// schema; an insert through XPO still writes the field value, which starts at 0.
		/// </summary>
		[ColumnDbDefaultValue("((0))")]
		public short statusRDF
		{
			get { return fstatusRDF; }
			set { SetPropertyValue<short>("statusRDF", ref fstatusRDF, value); }
		}

		private Guid fguid;
		/// <summary>
		/// Unique across the table, so no two rows may hold the same guid at commit.
		/// </summary>
		[Indexed(Unique = true, Name = "UC_MG_GUID")]
		[ColumnDbDefaultValue("(newsequentialid())")]
		public Guid guid
		{
			get { return fguid; }
			set { SetPropertyValue<Guid>("guid", ref fguid, value); }
		}

		private short fstatusFK = 0;
		public short statusFK
		{
			get { return fstatusFK; }
			set { SetPropertyValue<short>("statusFK", ref fstatusFK, value); }
		}

		private short fjpk = 0;
		[ColumnDbDefaultValue("((0))")]
		public short jpk
		{
			get { return fjpk; }
			set { SetPropertyValue<short>("jpk", ref fjpk, value); }
		}

		private short fstatusMig = 0;
		[ColumnDbDefaultValue("((0))")]
		public short statusMig
		{
			get { return fstatusMig; }
			set { SetPropertyValue<short>("statusMig", ref fstatusMig, value); }
		}

		/// <summary>
		/// Nullable, so a null here is stored as a database NULL; it is a plain int with no
		/// association to another class.
		/// </summary>
		private int? fProductionOrderID;
		public int? ProductionOrderID
		{
			get { return fProductionOrderID; }
			set { SetPropertyValue<int?>("ProductionOrderID", ref fProductionOrderID, value); }
		}
		private bool? fIsProductionTrash;
		public bool? IsProductionTrash
		{
			get { return fIsProductionTrash; }
			set { SetPropertyValue<bool?>("IsProductionTrash", ref fIsProductionTrash, value); }
		}

		/// <summary>
		/// Many side of the iddokkoryg association: the rows whose iddokkoryg points at this row,
		/// loaded on first access.
		/// </summary>
		[Association("HM_MGReferencesHM_MG")]
		public XPCollection<HM_MG> HM_MGCollection
		{
			get { return GetCollection<HM_MG>("HM_MGCollection"); }
		}

		/// <summary>
		/// Many side of the rodzaj association: the rows whose rodzaj points at this row.
		/// </summary>
		[Association("HM_MGReferencesHM_MG1")]
		public XPCollection<HM_MG> HM_MGCollection1
		{
			get { return GetCollection<HM_MG>("HM_MGCollection1"); }
		}

		/// <summary>
		/// This and the next collection come from two different association names, so HM_MZ holds
		/// two separate references to HM_MG and each feeds its own list here.
		/// </summary>
		[Association("HM_MZReferencesHM_MG")]
		public XPCollection<HM_MZ> HM_MZs
		{
			get { return GetCollection<HM_MZ>("HM_MZs"); }
		}

		[Association("HM_MZReferencesHM_MG1")]
		public XPCollection<HM_MZ> HM_MZs1
		{
			get { return GetCollection<HM_MZ>("HM_MZs1"); }
		}
	}
}
