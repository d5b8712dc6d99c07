/*
 * Maps table MZ in the HM schema to an XPO object with one property per column; no member carries
 * its own Persistent name, so each column is named after its property. Every setter goes through
 * SetPropertyValue, which stores the value and raises change notification so the owning Session
 * can track the edit and write it on commit. Two references point at HM_MG through separate
 * associations, and idpozkoryg together with HM_MZCollection links rows of this same table as
 * parent and children. The Indexed attributes only define indexes that XPO creates when it is
 * allowed to build or update the schema.
 */
namespace PrilaDex.Manufacturing.Core.Business
{
    using System;
    using DevExpress.Xpo;

    /// <summary>
    /// XPLiteObject adds no service columns such as an optimistic-lock field, so the class fits the
    /// table using only the columns declared below.
    /// </summary>
    [Persistent("HM.MZ")]
    public class HM_MZ : XPLiteObject
    {
        private int fid;
        private short fflag;
        private short fsubtyp;
        private short ftyp;
        private HM_MG fsuper;
        private short flp;
        private int fidkh;
        private int fidtw;
        private string fkod;
        private DateTime fdata;
        private string fopis;
        private string fopisdod;
        private double filosc;
        private string fjm;
        private short fgrupacen;
        private double fcena;
        private double fwartNetto;
        private HM_MZ fidpozkoryg;
        private int frejestr;
        private int fmagazyn;
        private double filoscjedn;
        private double filoscwp;
        private double fprzychod;
        private double frozchod;
        private double fwartk;
        private short flwartk;
        private string fschemat;
        private string fjmwp;
        private short fbufor;
        private short fkompensata;
        private HM_MG fsuperkoryg;
        private double filoscRLKS;
        private Guid fguid;
        private int? fProductionLineID;

        /// <summary>
        /// XPO creates and loads rows through this constructor, so every instance belongs to the
        /// given session and is saved through it.
        /// </summary>
        public HM_MZ(Session session) : base(session)
        {
        }
        
        /// <summary>
        /// XPO calls this only for objects newly created in code, not for rows loaded from the
        /// table. It sets no defaults, so a new object starts with 0, null, Guid.Empty or
        /// DateTime.MinValue in its fields.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        /// <summary>
        /// Key(true) lets the database generate the id on insert, so a new object reads 0 until the
        /// session commits it.
        /// </summary>
        [Key(true)]
        public int id
        {
            get
            {
                return fid;
            }

            set
            {
                SetPropertyValue<int>(nameof(id), ref fid, value);
            }
        }

        public short flag
        {
            get
            {
                return fflag;
            }

            set
            {
                SetPropertyValue<short>(nameof(flag), ref fflag, value);
            }
        }

        public short subtyp
        {
            get
            {
                return fsubtyp;
            }

            set
            {
                SetPropertyValue<short>(nameof(subtyp), ref fsubtyp, value);
            }
        }

        public short typ
        {
            get
            {
                return ftyp;
            }

            set
            {
                SetPropertyValue<short>(nameof(typ), ref ftyp, value);
            }
        }

        /// <summary>
        /// Reference to an HM_MG row. Its association name ties it to the HM_MZReferencesHM_MG
        /// link, which is kept apart from the one on superkoryg.
        /// </summary>
        [Association(@"HM_MZReferencesHM_MG")]
        public HM_MG super
        {
            get
            {
                return fsuper;
            }
            set
            {
                SetPropertyValue<HM_MG>(nameof(super), ref fsuper, value);
            }
        }

        public short lp
        {
            get
            {
                return flp;
            }
            set
            {
                SetPropertyValue<short>(nameof(lp), ref flp, value);
            }
        }

        /// <summary>
        /// Single-column index named IDX_MZ_IDKH. idkh is a plain int, so no association and no
        /// object loading are attached to it.
        /// </summary>
        [Indexed(Name = @"IDX_MZ_IDKH")]
        public int idkh
        {
            get
            {
                return fidkh;
            }
            set
            {
                SetPropertyValue<int>(nameof(idkh), ref fidkh, value);
            }
        }

        /// <summary>
        /// Composite index over idtw followed by magazyn. The second column is named through
        /// nameof, so renaming that property keeps the attribute in step.
        /// </summary>
        [Indexed(nameof(magazyn), Name = @"IDX_MZ_IDTW_MAGAZYN_i_FLAG")]
        public int idtw
        {
            get
            {
                return fidtw;
            }
            set
            {
                SetPropertyValue<int>(nameof(idtw), ref fidtw, value);
            }
        }

        /// <summary>
        /// Size sets the column width XPO uses when it creates the column: 40 characters here, 20
        /// for opisdod, 8 for jm and jmwp, and 4 for schemat.
        /// </summary>
        [Size(40)]
        public string kod
        {
            get
            {
                return fkod;
            }
            set
            {
                SetPropertyValue<string>(nameof(kod), ref fkod, value);
            }
        }

        /// <summary>
        /// Not nullable, so an object that never sets it holds DateTime.MinValue.
        /// </summary>
        public DateTime data
        {
            get
            {
                return fdata;
            }
            set
            {
                SetPropertyValue<DateTime>(nameof(data), ref fdata, value);
            }
        }

        [Size(40)]
        public string opis
        {
            get
            {
                return fopis;
            }
            set
            {
                SetPropertyValue<string>(nameof(opis), ref fopis, value);
            }
        }

        [Size(20)]
        public string opisdod
        {
            get
            {
                return fopisdod;
            }
            set
            {
                SetPropertyValue<string>(nameof(opisdod), ref fopisdod, value);
            }
        }

        /// <summary>
        /// The double columns such as ilosc, cena and wartNetto hold binary floating point values,
        /// unlike the decimal QTY in ProductionCooperantInventoryPoz. For example, 0.1 + 0.2 gives
        /// 0.30000000000000004, so exact equality tests on these values are unreliable.
        /// </summary>
        public double ilosc
        {
            get
            {
                return filosc;
            }
            set
            {
                SetPropertyValue<double>(nameof(ilosc), ref filosc, value);
            }
        }

        [Size(8)]
        public string jm
        {
            get
            {
                return fjm;
            }
            set
            {
                SetPropertyValue<string>(nameof(jm), ref fjm, value);
            }
        }

        public short grupacen
        {
            get
            {
                return fgrupacen;
            }
            set
            {
                SetPropertyValue<short>(nameof(grupacen), ref fgrupacen, value);
            }
        }

        public double cena
        {
            get
            {
                return fcena;
            }
            set
            {
                SetPropertyValue<double>(nameof(cena), ref fcena, value);
            }
        }

        public double wartNetto
        {
            get
            {
                return fwartNetto;
            }
            set
            {
                SetPropertyValue<double>(nameof(wartNetto), ref fwartNetto, value);
            }
        }

        /// <summary>
        /// Self-reference within HM_MZ: the row points at another HM_MZ row, and because
        /// HM_MZCollection uses the same association name, the target lists it back. If row 7 sets
        /// idpozkoryg to row 3, row 3's HM_MZCollection includes row 7.
        /// </summary>
        [Association(@"HM_MZReferencesHM_MZ")]
        public HM_MZ idpozkoryg
        {
            get
            {
                return fidpozkoryg;
            }
            set
            {
                SetPropertyValue<HM_MZ>(nameof(idpozkoryg), ref fidpozkoryg, value);
            }
        }

        /// <summary>
        /// Another single-column index, IDX_MZ_REJESTR. Like idkh, rejestr is a plain int rather
        /// than a reference.
        /// </summary>
        [Indexed(Name = @"IDX_MZ_REJESTR")]
        public int rejestr
        {
            get
            {
                return frejestr;
            }
            set
            {
                SetPropertyValue<int>(nameof(rejestr), ref frejestr, value);
            }
        }

        public int magazyn
        {
            get
            {
                return fmagazyn;
            }
            set
            {
                SetPropertyValue<int>(nameof(magazyn), ref fmagazyn, value);
            }
        }

        public double iloscjedn
        {
            get
            {
                return filoscjedn;
            }
            set
            {
                SetPropertyValue<double>(nameof(iloscjedn), ref filoscjedn, value);
            }
        }

        public double iloscwp
        {
            get
            {
                return filoscwp;
            }
            set
            {
                SetPropertyValue<double>(nameof(iloscwp), ref filoscwp, value);
            }
        }

        public double przychod
        {
            get
            {
                return fprzychod;
            }
            set
            {
                SetPropertyValue<double>(nameof(przychod), ref fprzychod, value);
            }
        }

        public double rozchod
        {
            get
            {
                return frozchod;
            }
            set
            {
                SetPropertyValue<double>(nameof(rozchod), ref frozchod, value);
            }
        }

        public double wartk
        {
            get
            {
                return fwartk;
            }
            set
            {
                SetPropertyValue<double>(nameof(wartk), ref fwartk, value);
            }
        }

        public short lwartk
        {
            get
            {
                return flwartk;
            }
            set
            {
                SetPropertyValue<short>(nameof(lwartk), ref flwartk, value);
            }
        }

        [Size(4)]
        public string schemat
        {
            get
            {
                return fschemat;
            }
            set
            {
                SetPropertyValue<string>(nameof(schemat), ref fschemat, value);
            }
        }

        [Size(8)]
        public string jmwp
        {
            get
            {
                return fjmwp;
            }
            set
            {
                SetPropertyValue<string>(nameof(jmwp), ref fjmwp, value);
            }
        }

        public short bufor
        {
            get
            {
                return fbufor;
            }
            set
            {
                SetPropertyValue<short>(nameof(bufor), ref fbufor, value);
            }
        }

        public short kompensata
        {
            get
            {
                return fkompensata;
            }
            set
            {
                SetPropertyValue<short>(nameof(kompensata), ref fkompensata, value);
            }
        }

        /// <summary>
        /// Composite index whose first column is superkoryg, followed by lp, kompensata and super
        /// from the semicolon-separated list. The association name HM_MZReferencesHM_MG1 differs
        /// from the one on super, so XPO keeps the two HM_MG links as separate pairs.
        /// </summary>
        [Indexed(@"lp;kompensata;super", Name = @"IDX_MZ_SUPERKORYG_LP_KOMPENSATA_SUPER_i_FLAG")]
        [Association(@"HM_MZReferencesHM_MG1")]
        public HM_MG superkoryg
        {
            get
            {
                return fsuperkoryg;
            }
            set
            {
                SetPropertyValue<HM_MG>(nameof(superkoryg), ref fsuperkoryg, value);
            }
        }

        /// <summary>
        /// A database-side default declared for the column when XPO creates it; the property itself
        /// starts at 0 on a new object.
        /// </summary>
        [ColumnDbDefaultValue(@"((0.00))")]
        public double iloscRLKS
        {
            get
            {
                return filoscRLKS;
            }
            set
            {
                SetPropertyValue<double>(nameof(iloscRLKS), ref filoscRLKS, value);
            }
        }

        /// <summary>
        /// Declares SQL Server's newid() as the column default. On the object, the field stays
        /// Guid.Empty until something assigns it.
        /// </summary>
        [ColumnDbDefaultValue(@"(newid())")]
        public Guid guid
        {
            get
            {
                return fguid;
            }
            set
            {
                SetPropertyValue<Guid>(nameof(guid), ref fguid, value);
            }
        }

        /// <summary>
        /// Nullable, so unlike the other int columns this one can hold NULL, and a loaded row
        /// without a value reads null instead of 0.
        /// </summary>
        public int? ProductionLineID
        {
            get
            {
                return fProductionLineID;
            }
            set
            {
                SetPropertyValue<int?>(nameof(ProductionLineID), ref fProductionLineID, value);
            }
        }
        
        /// <summary>
        /// The HM_MZ rows whose idpozkoryg points at this row, obtained through the session by
        /// GetCollection. It is the only collection this class exposes.
        /// </summary>
        [Association(@"HM_MZReferencesHM_MZ")]
        public XPCollection<HM_MZ> HM_MZCollection => GetCollection<HM_MZ>(nameof(HM_MZCollection));
    }
}
