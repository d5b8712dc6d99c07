using System;
using System.Collections.Generic;

namespace Symfonia.PL.Common.eArchive.DTO
{
    /// <summary>An invoice in the first KSeF structure (FA(1)), filled by the V1 invoice service and written to XML.</summary>
    [Serializable]
    public class Faktura : IFakturaDTO
    {
        public Naglowek Naglowek { get; set; }
        public Podmiot Sprzedawca { get; set; }
        public Podmiot Nabywca { get; set; }
        public List<Wiersz> Wiersze { get; set; } = new List<Wiersz>();
        public Zamowienie Zamowienie { get; set; }
        public Adnotacje Adnotacje { get; set; }
        public Platnosc Platnosc { get; set; }
        public Korekta Korekta { get; set; }
        public List<PodsumowanieVat> PodsumowanieVat { get; set; }
        public Stopka Stopka { get; set; }
    }

    /// <summary>The header of an FA(1) invoice.</summary>
    [Serializable]
    public class Naglowek
    {
        public string RodzajFaktury { get; set; }
        public DateTime DataWystawienia { get; set; }
        public DateTime? DataDostawy { get; set; }
        public string KodWaluty { get; set; }
        public string MiejsceWystaw { get; set; }
        public string Numer { get; set; }
        public List<string> WZ { get; set; }
        public decimal? KwotaBrutto { get; set; }
        public bool FP { get; set; }
        public bool TP { get; set; }
        public List<string> NrFaZaliczkowej { get; set; }
        public List<DodatkowyOpisType> DodatkowyOpis { get; set; }
    }

    /// <summary>An additional description of an FA(1) invoice.</summary>
    [Serializable]
    public class DodatkowyOpisType
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    /// <summary>An address of an FA(1) invoice, written in its parts.</summary>
    [Serializable]
    public class Adres
    {
        public string KodKraju { get; set; }
        public string Wojewodztwo { get; set; }
        public string Powiat { get; set; }
        public string Gmina { get; set; }
        public string Ulica { get; set; }
        public string NrDomu { get; set; }
        public string NrLokalu { get; set; }
        public string Miejscowosc { get; set; }
        public string KodPocztowy { get; set; }
        public string Poczta { get; set; }
    }

    /// <summary>A party (seller, buyer) of an FA(1) invoice.</summary>
    [Serializable]
    public class Podmiot
    {
        public string PrefixPodatnika { get; set; }
        public TDaneIdentyfikacyjne DaneIdentyfikacyjne { get; set; }
        public Adres Adres { get; set; }
        public Adres AdresKoresp { get; set; }
        public string Email { get; set; }
        public string Telefon { get; set; }
        public string NrKlienta { get; set; }

        /// <summary>The identification of a party: a company by NIP and name, a person by PESEL and name.</summary>
        [Serializable]
        public class TDaneIdentyfikacyjne
        {
            public string NIP { get; set; }
            public string PelnaNazwa { get; set; }
            public string Pesel { get; set; }
            public string ImiePierwsze { get; set; }
            public string Nazwisko { get; set; }
        }
    }

    /// <summary>A row of an invoice (FA(1); the FA(2) rows extend it).</summary>
    [Serializable]
    public class Wiersz
    {
        public string UnikalnyNumer { get; set; }
        /// <summary>The row's delivery date (P_6A), set when a sale's rows were delivered on different days.</summary>
        public DateTime? DataDostawy { get; set; }
        public string Nazwa { get; set; }
        public string Indeks { get; set; }
        public string GTIN { get; set; }
        public string PKWIU { get; set; }
        public string CN { get; set; }
        public string PKOB { get; set; }
        public string GTU { get; set; }
        public string JM { get; set; }
        public decimal? Ilosc { get; set; }
        public decimal? CenaNetto { get; set; }
        public decimal? CenaBrutto { get; set; }
        public decimal? KwotaOpustu { get; set; }
        public decimal? Rabat { get; set; }
        public decimal? WartoscNetto { get; set; }
        public decimal? WartoscBrutto { get; set; }
        public decimal? KwotaVat { get; set; }
        public string StawkaPodatku { get; set; }
        public decimal? StawkaOSS { get; set; }
        public decimal? KwotaAkcyzy { get; set; }
        public decimal? KursWaluty { get; set; }
        public string DodatkoweInfo { get; set; }
        public string Procedura { get; set; }
        public bool? StanPrzed { get; set; }

        /// <summary>A copy of the row that can be changed without changing this one.</summary>
        public Wiersz Copy() => (Wiersz)MemberwiseClone();
    }

    /// <summary>The order an advance invoice is paid for.</summary>
    [Serializable]
    public class Zamowienie
    {
        public decimal Wartosc { get; set; }
        public List<Wiersz> Wiersze { get; set; } = new List<Wiersz>();
    }

    /// <summary>The annotations of an FA(1) invoice.</summary>
    [Serializable]
    public class Adnotacje
    {
        public bool MetodaKasowa { get; set; }
        public bool Samofakturowanie { get; set; }
        public bool OdwrotneObciazenie { get; set; }
        public bool PodzielonaPlatnosc { get; set; }
        public bool ZwolnieniaPodmiotowe { get; set; }
        public TPowodZwolnienia PowodZwolnienia { get; set; }
        public bool ProceduraUproszczona { get; set; }
        public bool ProceduraMarzy { get; set; }
        public TMarza Marza { get; set; }

        /// <summary>The legal ground of a VAT exemption.</summary>
        [Serializable]
        public class TPowodZwolnienia
        {
            public string PodstawaZwolnienia { get; set; }
            public string Dyrektywa { get; set; }
            public string PodstawaPrawna { get; set; }
        }

        /// <summary>The margin procedure that applies.</summary>
        [Serializable]
        public class TMarza
        {
            public bool BiuroPodrozy { get; set; }
            public bool Antyki { get; set; }
            public bool DzieloSztuki { get; set; }
            public bool TowarUzywany { get; set; }
        }
    }

    /// <summary>The payment of an FA(1) invoice.</summary>
    [Serializable]
    public class Platnosc
    {
        public bool Zaplacono { get; set; }
        public DateTime? DataZaplaty { get; set; }
        public string FormaPlatnosci { get; set; }
        public List<TZaplataCzesciowa> ZaplataCzesciowa { get; set; }
        public List<TTerminPlatnosci> TerminPlatnosci { get; set; }
        public List<TRachunekBankowy> RachunekBankowy { get; set; }

        /// <summary>A part payment.</summary>
        [Serializable]
        public class TZaplataCzesciowa
        {
            public decimal Kwota { get; set; }
            public DateTime Data { get; set; }
        }

        /// <summary>A payment deadline.</summary>
        [Serializable]
        public class TTerminPlatnosci
        {
            public DateTime? TerminPlatnosci { get; set; }
            public string TerminPlatnosciOpis { get; set; }
        }

        /// <summary>A bank account of the payment.</summary>
        [Serializable]
        public class TRachunekBankowy
        {
            public string NrRBPL { get; set; }
            public string NrRBZagr { get; set; }
            public string SWIFT { get; set; }
            public string NazwaBanku { get; set; }
        }
    }

    /// <summary>The correction data of an FA(1) correcting invoice, with the parties as they stood on the corrected one.</summary>
    [Serializable]
    public class Korekta
    {
        public string PrzyczynaKorekty { get; set; }
        public string OkresFaKorygowanej { get; set; }
        public List<DaneFaKorygowanej> FaKorygowana { get; set; } = new List<DaneFaKorygowanej>();
        public Podmiot Sprzedawca { get; set; }
        public Podmiot Nabywca { get; set; }

        /// <summary>An invoice that the correction corrects.</summary>
        [Serializable]
        public class DaneFaKorygowanej
        {
            public DateTime DataWystFaKorygowanej { get; set; }
            public string NrFaKorygowanej { get; set; }
            public string NrKSeFFaKorygowanej { get; set; }
        }
    }

    /// <summary>The VAT summary of one rate (FA(1) and FA(2)).</summary>
    [Serializable]
    public class PodsumowanieVat
    {
        public string StawkaPodatku { get; set; }
        public decimal WartoscNetto { get; set; }
        public decimal KwotaVat { get; set; }
        public decimal? KwotaVatKurs { get; set; }
    }

    /// <summary>The footer of an FA(1) invoice: the seller's register numbers.</summary>
    [Serializable]
    public class Stopka
    {
        public string PelnaNazwa { get; set; }
        public string KRS { get; set; }
        public string REGON { get; set; }
        public string BDO { get; set; }
    }

    /// <summary>Charges and deductions settled with an FA(2) invoice.</summary>
    [Serializable]
    public class Rozliczenie
    {
        public List<Obciazenie> Obciazenia { get; set; } = new List<Obciazenie>();
        public List<Odliczenie> Odliczenia { get; set; } = new List<Odliczenie>();

        /// <summary>A charge.</summary>
        [Serializable]
        public class Obciazenie
        {
            public decimal KwotaObciazenia { get; set; }
            public string PowodObciazenia { get; set; }
        }

        /// <summary>A deduction.</summary>
        [Serializable]
        public class Odliczenie
        {
            public decimal KwotaOdliczenia { get; set; }
            public string PowodOdliczenia { get; set; }
        }
    }
}
