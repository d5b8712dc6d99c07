using System;
using System.Collections.Generic;

namespace Symfonia.PL.Common.eArchive.DTO
{
    /// <summary>An invoice in the KSeF FA(2) structure, filled by the V2 invoice service and written to XML.</summary>
    [Serializable]
    public class FakturaV2 : IFakturaDTO
    {
        public NaglowekV2 Naglowek { get; set; }
        public PodmiotV2 Sprzedawca { get; set; }
        public PodmiotV2 Nabywca { get; set; }
        public List<TrzeciPodmiotV2> TrzeciPodmiot { get; set; }
        public List<WierszV2> Wiersze { get; set; } = new List<WierszV2>();
        public ZamowienieV2 Zamowienie { get; set; }
        public AdnotacjeV2 Adnotacje { get; set; }
        public PlatnoscV2 Platnosc { get; set; }
        public KorektaV2 Korekta { get; set; }
        public List<PodsumowanieVat> PodsumowanieVat { get; set; }
        public Rozliczenie Rozliczenie { get; set; }
        public StopkaV2 Stopka { get; set; }
        public WarunkiTransakcjiV2 WarunkiTransakcji { get; set; }
    }

    /// <summary>The header of an FA(2) invoice.</summary>
    [Serializable]
    public class NaglowekV2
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
        public ZakresDatV2 OkresFaktury { get; set; }
        public List<FakturaZaliczkowaV2> FakturaZaliczkowa { get; set; }
        public List<DodatkowyOpisPolaV2> DodatkowyOpis { get; set; }
        public decimal? KursWalutyZaliczka { get; set; }
    }

    /// <summary>A period from - to.</summary>
    [Serializable]
    public class ZakresDatV2
    {
        public DateTime? DataOd { get; set; }
        public DateTime? DataDo { get; set; }
    }

    /// <summary>An advance invoice that a final invoice settles.</summary>
    [Serializable]
    public class FakturaZaliczkowaV2
    {
        public string NrFaZaliczkowej { get; set; }
        public string NrKSeFFaZaliczkowej { get; set; }
        public bool NrKSeFzn { get; set; }
    }

    /// <summary>An additional description (key and value), for the invoice or one of its rows.</summary>
    [Serializable]
    public class DodatkowyOpisPolaV2
    {
        public string NrWiersza { get; set; }
        public string Klucz { get; set; }
        public string Wartosc { get; set; }
    }

    /// <summary>An address in an FA(2) invoice.</summary>
    [Serializable]
    public class AdresV2
    {
        public string KodKraju { get; set; }
        public string AdresL1 { get; set; }
        public string AdresL2 { get; set; }
        public string GLN { get; set; }
    }

    /// <summary>What the parties of an FA(2) invoice share: identification, addresses and contacts.</summary>
    [Serializable]
    public class PodmiotV2Base
    {
        public TDaneIdentyfikacyjneV2 DaneIdentyfikacyjne { get; set; }
        public AdresV2 Adres { get; set; }
        public AdresV2 AdresKoresp { get; set; }
        public List<TDaneKontaktoweV2> DaneKontaktowe { get; set; }

        /// <summary>The identification of a party.</summary>
        [Serializable]
        public class TDaneIdentyfikacyjneV2
        {
            public string NIP { get; set; }
            public string PelnaNazwa { get; set; }
            public string KodUe { get; set; }
            public string NrVatUe { get; set; }
            public string KodKraju { get; set; }
            public string NrId { get; set; }
            public bool? BrakId { get; set; }
        }

        /// <summary>Contact data of a party.</summary>
        [Serializable]
        public class TDaneKontaktoweV2
        {
            public string Email { get; set; }
            public string Telefon { get; set; }
        }
    }

    /// <summary>A party (seller, buyer, carrier) of an FA(2) invoice.</summary>
    [Serializable]
    public class PodmiotV2 : PodmiotV2Base
    {
        public string PrefixPodatnika { get; set; }
        public string NrEORI { get; set; }
        public string NrKlienta { get; set; }
    }

    /// <summary>A row of an FA(2) invoice.</summary>
    [Serializable]
    public class WierszV2 : Wiersz
    {
        public new WierszV2 Copy() => (WierszV2)MemberwiseClone();
    }

    /// <summary>An order (or contract) that the invoice is paid in advance for, with its rows.</summary>
    [Serializable]
    public class ZamowienieV2
    {
        public decimal Wartosc { get; set; }
        public List<ZamowienieWierszV2> Wiersze { get; set; } = new List<ZamowienieWierszV2>();

        /// <summary>A row of the order.</summary>
        [Serializable]
        public class ZamowienieWierszV2 : WierszV2
        {
            public new ZamowienieWierszV2 Copy() => (ZamowienieWierszV2)MemberwiseClone();
        }
    }

    /// <summary>The annotations of an FA(2) invoice (cash method, self-billing, reverse charge, exemptions, margin).</summary>
    [Serializable]
    public class AdnotacjeV2
    {
        public bool MetodaKasowa { get; set; }
        public bool Samofakturowanie { get; set; }
        public bool OdwrotneObciazenie { get; set; }
        public bool PodzielonaPlatnosc { get; set; }
        public bool ZwolnieniaPodmiotowe { get; set; }
        public TPowodZwolnieniaV2 PowodZwolnienia { get; set; }
        public bool ProceduraUproszczona { get; set; }
        public bool ProceduraMarzy { get; set; }
        public TMarzaV2 Marza { get; set; }

        /// <summary>The legal ground of a VAT exemption.</summary>
        [Serializable]
        public class TPowodZwolnieniaV2
        {
            public string PodstawaZwolnienia { get; set; }
            public string Dyrektywa { get; set; }
            public string PodstawaPrawna { get; set; }
        }

        /// <summary>The margin procedure that applies.</summary>
        [Serializable]
        public class TMarzaV2
        {
            public bool BiuroPodrozy { get; set; }
            public bool Antyki { get; set; }
            public bool DzieloSztuki { get; set; }
            public bool TowarUzywany { get; set; }
        }
    }

    /// <summary>The payment of an FA(2) invoice.</summary>
    [Serializable]
    public class PlatnoscV2
    {
        public bool Zaplacono { get; set; }
        public DateTime? DataZaplaty { get; set; }
        public bool ZnacznikZaplatyCzesciowej { get; set; }
        public List<TZaplataCzesciowaV2> ZaplataCzesciowa { get; set; }
        public List<TTerminPlatnosciV2> TerminPlatnosci { get; set; }
        public string FormaPlatnosci { get; set; }
        public List<TRachunekBankowyV2> RachunekBankowy { get; set; }
        public List<TRachunekBankowyV2> RachunekBankowyFaktora { get; set; }
        public TSkontoV2 Skonto { get; set; }
        public bool PlatnoscInna { get; set; }
        public string OpisPlatnosci { get; set; }

        /// <summary>A part payment.</summary>
        [Serializable]
        public class TZaplataCzesciowaV2
        {
            public decimal Kwota { get; set; }
            public DateTime Data { get; set; }
        }

        /// <summary>A payment deadline.</summary>
        [Serializable]
        public class TTerminPlatnosciV2
        {
            public DateTime? TerminPlatnosci { get; set; }
            public string TerminPlatnosciOpis { get; set; }
        }

        /// <summary>A discount for paying early.</summary>
        [Serializable]
        public class TSkontoV2
        {
            public string WarunkiSkonta { get; set; }
            public string WysokoscSkonta { get; set; }
        }

        /// <summary>A bank account of the payment.</summary>
        [Serializable]
        public class TRachunekBankowyV2
        {
            public string NrRBPL { get; set; }
            public string NrRBZagr { get; set; }
            public string SWIFT { get; set; }
            public int? RachunekWlasnyBanku { get; set; }
            public string NazwaBanku { get; set; }
            public string OpisRachunku { get; set; }
        }
    }

    /// <summary>The correction data of an FA(2) correcting invoice.</summary>
    [Serializable]
    public class KorektaV2
    {
        public string PrzyczynaKorekty { get; set; }
        public string OkresFaKorygowanej { get; set; }
        public List<DaneFaKorygowanejV2> FaKorygowana { get; set; } = new List<DaneFaKorygowanejV2>();

        /// <summary>The seller and the buyer as they stood on the corrected invoice (set only where they have changed since).</summary>
        public PodmiotV2 Sprzedawca { get; set; }
        public PodmiotV2 Nabywca { get; set; }

        /// <summary>An invoice that the correction corrects.</summary>
        [Serializable]
        public class DaneFaKorygowanejV2
        {
            public DateTime DataWystFaKorygowanej { get; set; }
            public string NrFaKorygowanej { get; set; }
            public string NrKSeFFaKorygowanej { get; set; }
        }
    }

    /// <summary>The footer of an FA(2) invoice: free-text information lines and the seller's registers.</summary>
    [Serializable]
    public class StopkaV2
    {
        public List<string> Informacje { get; set; } = new List<string>();
        public List<StopkaRejestrV2> Rejestry { get; set; }
    }

    /// <summary>A register entry of the footer.</summary>
    [Serializable]
    public class StopkaRejestrV2
    {
        public string PelnaNazwa { get; set; }
        public string KRS { get; set; }
        public string REGON { get; set; }
        public string BDO { get; set; }
    }

    /// <summary>A third party of an FA(2) invoice.</summary>
    [Serializable]
    public class TrzeciPodmiotV2
    {
        public RolaPodmiotu3? Rola { get; set; }
        public string OpisRoliInnej { get; set; }
        public decimal? ProcentowyUdzial { get; set; }
        public string NrKlienta { get; set; }
        public string NrEORI { get; set; }
        public TDaneIdentyfikacyjneTrzeciPodmiotV2 DaneIdentyfikacyjne { get; set; }
        public AdresV2 Adres { get; set; }
        public AdresV2 AdresKoresp { get; set; }
        public List<PodmiotV2Base.TDaneKontaktoweV2> DaneKontaktowe { get; set; }

        /// <summary>The identification of a third party.</summary>
        [Serializable]
        public class TDaneIdentyfikacyjneTrzeciPodmiotV2
        {
            public string NIP { get; set; }
            public string IdWew { get; set; }
            public string KodUe { get; set; }
            public string NrVatUe { get; set; }
            public string KodKraju { get; set; }
            public string NrId { get; set; }
            public bool? BrakId { get; set; }
            public string PelnaNazwa { get; set; }
        }
    }

    /// <summary>The role of a third party of an FA(2) invoice.</summary>
    public enum RolaPodmiotu3
    {
        Faktor = 1, Odbiorca = 2, PodmiotPierwotny = 3, DodatkowyNabywca = 4, WystawcaFaktury = 5,
        DokonujacyPlatnosci = 6, JstWystawca = 7, JstOdbiorca = 8, CzlonekGrupyVatWystawca = 9, CzlonekGrupyVatOdbiorca = 10
    }

    /// <summary>The transaction conditions: contracts, orders, batches, delivery terms, currency and transport.</summary>
    [Serializable]
    public class WarunkiTransakcjiV2
    {
        public List<UmowyV2> Umowy { get; set; }
        public List<ZamowieniaV2> Zamowienia { get; set; }
        public List<string> NrPartiiTowaru { get; set; }
        public string WarunkiDostawy { get; set; }
        public decimal? KursUmowny { get; set; }
        public string WalutaUmowna { get; set; }
        public List<TransportV2> Transport { get; set; }
        public bool? PodmiotPosredniczacy { get; set; }

        /// <summary>A transport leg.</summary>
        [Serializable]
        public class TransportV2
        {
            public RodzajTransportu? RodzajTransportu { get; set; }
            public bool TransportInny { get; set; }
            public string OpisInnegoTransportu { get; set; }
            public PodmiotV2 Przewoznik { get; set; }
            public string NrZleceniaTransportu { get; set; }
            public Ladunek? OpisLadunku { get; set; }
            public bool LadunekInny { get; set; }
            public string OpisInnegoLadunku { get; set; }
            public string JednostkaOpakowania { get; set; }
            public DateTime? DataGodzRozpTransportu { get; set; }
            public DateTime? DataGodzZakTransportu { get; set; }
            public AdresV2 WysylkaZ { get; set; }
            public List<AdresV2> WysylkaPrzez { get; set; }
            public AdresV2 WysylkaDo { get; set; }
        }

        /// <summary>A contract named in the transaction conditions.</summary>
        [Serializable]
        public class UmowyV2
        {
            public DateTime? DataUmowy { get; set; }
            public string NrUmowy { get; set; }
        }

        /// <summary>An order named in the transaction conditions.</summary>
        [Serializable]
        public class ZamowieniaV2
        {
            public DateTime? DataZamowienia { get; set; }
            public string NrZamowienia { get; set; }
        }
    }
}
