// Stand-in for the MXDokFKForte COM type library (document writer of the accounting program's FK
// line): see ComDispatch.cs. The enum values are this stand-in's own (the type library is not here).
using System;
using System.Linq;
using MXDok;

namespace MXDokFKForte
{
    public enum TypKonta { tknBilans, tknWynik }

    public enum PodtypKonta { pkBufora = 1 }

    [Flags]
    public enum FlagiKonta { fkMagazyn = 1 }

    public enum PozSlowniki { Pracownik = 1, Kontrahent, RachunekBankowy, Urzad }

    /// <summary>The program's session object: the posting date and the company's years.</summary>
    public class ITG : ComDispatch
    {
        public ITG() : base("MXDokFKForte.ITG") { }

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

        public RokInfo get_Rok(short yearId) => new RokInfo(Get("Rok", yearId));
    }

    public class RokInfo : ComDispatch
    {
        internal RokInfo(object comObject) : base(comObject) { }
    }

    public interface InfoKonta
    {
        bool Listek { get; }
        int Typ { get; }
        int Podtyp { get; }
        int Flagi { get; }
        void Open(ITG itg);
        void Info(string account);
        int IdPK();
        int[] Slownik();
    }

    public class InfoKontaClass : ComDispatch, InfoKonta
    {
        public InfoKontaClass() : base("MXDokFKForte.InfoKonta") { }

        public bool Listek => Convert.ToBoolean(Get(nameof(Listek)));
        public int Typ => Convert.ToInt32(Get(nameof(Typ)));
        public int Podtyp => Convert.ToInt32(Get(nameof(Podtyp)));
        public int Flagi => Convert.ToInt32(Get(nameof(Flagi)));
        public void Open(ITG itg) => Call(nameof(Open), itg);
        public void Info(string account) => Call(nameof(Info), account);
        public int IdPK() => CallInt(nameof(IdPK));
        public int[] Slownik() => ((Array)Call(nameof(Slownik))).Cast<object>().Select(Convert.ToInt32).ToArray();
    }

    public interface DocErrors
    {
        int Count();
        int Type(int index);
        string get_Description(int index);
    }

    /// <summary>The errors of the last document operation.</summary>
    public class DocErrorsClass : ComDispatch, DocErrors
    {
        public DocErrorsClass() : base("MXDokFKForte.DocErrors") { }

        public int Count() => CallInt(nameof(Count));
        public int Type(int index) => CallInt(nameof(Type), index);
        public string get_Description(int index) => Convert.ToString(Get("Description", index));
    }

    /// <summary>An accounting document: its header values and its booking groups.</summary>
    public class PDokument : ComDispatch
    {
        public PDokument() : base("MXDokFKForte.PDokument") { }

        public PGrupa Grupa => new PGrupa(Get(nameof(Grupa)));
        public void Open(string source, ITG itg) => Call(nameof(Open), source, itg);
        public object get_Value(string name) => Get("Value", name);
        public void set_Value(string name, object value) => Set("Value", name, value);
        public int Insert() => CallInt(nameof(Insert));
        public void Validate() => Call(nameof(Validate));
        public int Delete() => CallInt(nameof(Delete));
        public int GetByID(int id) => CallInt(nameof(GetByID), id);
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

        public string Konto { set => Set(nameof(Konto), value); }
        public object get_Value(string name) => Get("Value", name);
        public void set_Value(string name, object value) => Set("Value", name, value);
        public void Insert() => Call(nameof(Insert));
    }
}
