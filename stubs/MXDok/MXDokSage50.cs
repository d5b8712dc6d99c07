// Stand-in for the MXDokSage50 COM type library (document writer of the accounting program's
// other line): see ComDispatch.cs. The enum values are this stand-in's own (the type library is
// not here).
using System;
using System.Linq;
using MXDok;

namespace MXDokSage50
{
    public enum TKontoTyp { konto_syntetyczne, konto_finansowe }

    public enum TKontoPodtyp { konto_Podtyp_Bilansowe = 1 }

    [Flags]
    public enum TKontaFlagi { flaga_op = 1 }

    public enum TSlowniki { ogoloneSlownikiPracownik = 1, ogoloneSlownikiKontrahent, ogoloneSlownikiRachunekBankowy, ogoloneSlownikiJednostkaOrganizacyjna }

    /// <summary>The program's session object: the posting date and the company's years.</summary>
    public class ITG : ComDispatch
    {
        public ITG() : base("MXDokSage50.ITG") { }

        public DateTime CurrentDate
        {
            get => Convert.ToDateTime(Get(nameof(CurrentDate)));
            set => Set(nameof(CurrentDate), value);
        }

        public FirmaInfo FirmaInfo => new FirmaInfo(Get(nameof(FirmaInfo)));
    }

    public class FirmaInfo : ComDispatch
    {
        internal FirmaInfo(object comObject) : base(comObject) { }

        public void SetRok(int yearId) => Call(nameof(SetRok), yearId);

        public ComIndexer<short, RokInfo> Rok => new ComIndexer<short, RokInfo>(yearId => new RokInfo(Get(nameof(Rok), yearId)));
    }

    public class RokInfo : ComDispatch
    {
        internal RokInfo(object comObject) : base(comObject) { }
    }

    public class InfoKonta : ComDispatch
    {
        public InfoKonta() : base("MXDokSage50.InfoKonta") { }

        public bool Listek => Convert.ToBoolean(Get(nameof(Listek)));
        public int Typ => Convert.ToInt32(Get(nameof(Typ)));
        public int Podtyp => Convert.ToInt32(Get(nameof(Podtyp)));
        public int Flagi => Convert.ToInt32(Get(nameof(Flagi)));
        public void Open(ITG itg) => Call(nameof(Open), itg);
        public void Info(string account) => Call(nameof(Info), account);
        public int IdPK() => CallInt(nameof(IdPK));
        public int[] Slownik() => ((Array)Call(nameof(Slownik))).Cast<object>().Select(Convert.ToInt32).ToArray();
    }

    /// <summary>The errors of the last document operation.</summary>
    public class DocErrorsClass : ComDispatch
    {
        public DocErrorsClass() : base("MXDokSage50.DocErrors") { }

        public ComIndexer<int, string> Description => new ComIndexer<int, string>(index => Convert.ToString(Get(nameof(Description), index)));
        public int Count() => CallInt(nameof(Count));
        public int Type(int index) => CallInt(nameof(Type), index);
    }

    /// <summary>An accounting document: its header values and its booking groups.</summary>
    public class PDokument : ComDispatch
    {
        public PDokument() : base("MXDokSage50.PDokument") { }

        public ComIndexer<string, object> Value => new ComIndexer<string, object>(name => Get(nameof(Value), name), (name, value) => Set(nameof(Value), name, value));
        public PGrupa Grupa => new PGrupa(Get(nameof(Grupa)));
        public void Open(string source, ITG itg) => Call(nameof(Open), source, itg);
        public int Insert() => CallInt(nameof(Insert));
        public void Validate() => Call(nameof(Validate));
        public int Delete() => CallInt(nameof(Delete));
        public int GetByID(int id) => CallInt(nameof(GetByID), id);
        public string GiveXML(int options) => Convert.ToString(Call(nameof(GiveXML), options));
    }

    public class PGrupa : ComDispatch
    {
        internal PGrupa(object comObject) : base(comObject) { }

        public int Rozbicie { set => Set(nameof(Rozbicie), value); }
        public PZapis Zapis => new PZapis(Get(nameof(Zapis)));
        public void Insert() => Call(nameof(Insert));
    }

    public class PZapis : ComDispatch
    {
        internal PZapis(object comObject) : base(comObject) { }

        public ComIndexer<string, object> Value => new ComIndexer<string, object>(name => Get(nameof(Value), name), (name, value) => Set(nameof(Value), name, value));
        public string Konto { set => Set(nameof(Konto), value); }
        public void Insert() => Call(nameof(Insert));
    }
}
