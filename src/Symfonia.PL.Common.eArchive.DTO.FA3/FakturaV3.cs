using System;
using System.Collections.Generic;
using Symfonia.PL.Common.eArchive.DTO.FA3.PlatnoscV3;

namespace Symfonia.PL.Common.eArchive.DTO.FA3
{
    /// <summary>An invoice in the KSeF FA(3) structure, filled by the V3 invoice service and written to XML.</summary>
    [Serializable]
    public class FakturaV3 : IFakturaDTO
    {
        public NaglowekV3 Naglowek { get; set; }
        public PodmiotV3 Sprzedawca { get; set; }
        public PodmiotV3 Nabywca { get; set; }
        public List<TrzeciPodmiotV3> TrzeciPodmiot { get; set; }
        public List<WierszV3> Wiersze { get; set; } = new List<WierszV3>();
        public ZamowienieV3 Zamowienie { get; set; }
        public AdnotacjeV3 Adnotacje { get; set; }
        public TPlatnoscV3 Platnosc { get; set; }
        public KorektaV3 Korekta { get; set; }
        public RozliczenieV3 Rozliczenie { get; set; }
        public List<PodsumowanieVatV3> PodsumowanieVat { get; set; }
        public StopkaV3 Stopka { get; set; }
        public WarunkiTransakcjiV3 WarunkiTransakcji { get; set; }
    }

    /// <summary>An FA(3) invoice ready for sending: its XML and the name of its file in the package index.</summary>
    [Serializable]
    public class FakturaXmlDtoV3
    {
        public int DocumentId { get; set; }
        public InvoiceBoundEnumType InvoiceBoundEnumType { get; set; }
        public string InvoiceNumber { get; set; }
        public string XmlContent { get; set; }
        public string IndexFileName { get; set; }
    }

    /// <summary>The header of an FA(3) invoice.</summary>
    [Serializable]
    public class NaglowekV3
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
        public ZakresDatV3 OkresFaktury { get; set; }
        public List<FakturaZaliczkowaV3> FakturaZaliczkowa { get; set; }
        public List<DodatkowyOpisPolaV3> DodatkowyOpis { get; set; }
        public decimal? KursWalutyZaliczka { get; set; }
    }

    /// <summary>A period from - to.</summary>
    [Serializable]
    public class ZakresDatV3
    {
        public DateTime? DataOd { get; set; }
        public DateTime? DataDo { get; set; }
    }

    /// <summary>An advance invoice that a final invoice settles.</summary>
    [Serializable]
    public class FakturaZaliczkowaV3
    {
        public string NrFaZaliczkowej { get; set; }
        public string NrKSeFFaZaliczkowej { get; set; }
        public bool NrKSeFzn { get; set; }
    }

    /// <summary>An additional description (key and value), for the invoice or one of its rows.</summary>
    [Serializable]
    public class DodatkowyOpisPolaV3
    {
        public string NrWiersza { get; set; }
        public string Klucz { get; set; }
        public string Wartosc { get; set; }
    }

    /// <summary>A row of an FA(3) invoice.</summary>
    [Serializable]
    public class WierszV3
    {
        public string UnikalnyNumer { get; set; }
        public long? Lp { get; set; }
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
        public WierszV3 Copy() => (WierszV3)MemberwiseClone();
    }

    /// <summary>An order (or contract) that the invoice is paid in advance for, with its rows.</summary>
    [Serializable]
    public class ZamowienieV3
    {
        public decimal Wartosc { get; set; }
        public List<ZamowienieWierszV3> Wiersze { get; set; } = new List<ZamowienieWierszV3>();

        /// <summary>A row of the order.</summary>
        [Serializable]
        public class ZamowienieWierszV3 : WierszV3
        {
            public new ZamowienieWierszV3 Copy() => (ZamowienieWierszV3)MemberwiseClone();
        }
    }

    /// <summary>The annotations of an FA(3) invoice (cash method, self-billing, reverse charge, exemptions, margin).</summary>
    [Serializable]
    public class AdnotacjeV3
    {
        public bool MetodaKasowa { get; set; }
        public bool Samofakturowanie { get; set; }
        public bool OdwrotneObciazenie { get; set; }
        public bool PodzielonaPlatnosc { get; set; }
        public bool ZwolnieniaPodmiotowe { get; set; }
        public TPowodZwolnieniaV3 PowodZwolnienia { get; set; }
        public bool ProceduraUproszczona { get; set; }
        public bool ProceduraMarzy { get; set; }
        public TMarzaV3 Marza { get; set; }

        /// <summary>The legal ground of a VAT exemption.</summary>
        [Serializable]
        public class TPowodZwolnieniaV3
        {
            public string PodstawaZwolnienia { get; set; }
            public string Dyrektywa { get; set; }
            public string PodstawaPrawna { get; set; }
        }

        /// <summary>The margin procedure that applies.</summary>
        [Serializable]
        public class TMarzaV3
        {
            public bool BiuroPodrozy { get; set; }
            public bool Antyki { get; set; }
            public bool DzieloSztuki { get; set; }
            public bool TowarUzywany { get; set; }
        }
    }

    /// <summary>The correction data of an FA(3) correcting invoice.</summary>
    [Serializable]
    public class KorektaV3
    {
        public string PrzyczynaKorekty { get; set; }
        public string OkresFaKorygowanej { get; set; }
        public List<DaneFaKorygowanejV3> FaKorygowana { get; set; } = new List<DaneFaKorygowanejV3>();
        /// <summary>For a correction of an advance invoice: the amount before the correction and the currency rate.</summary>
        public decimal? KwotaPrzedKorektaFakturyZaliczkowej { get; set; }
        public decimal? KursWalutyKorektyFakturyZaliczkowej { get; set; }

        /// <summary>The seller and the buyer as they stood on the corrected invoice (set only where they have changed since).</summary>
        public PodmiotV3 Sprzedawca { get; set; }
        public PodmiotV3 Nabywca { get; set; }

        /// <summary>An invoice that the correction corrects.</summary>
        [Serializable]
        public class DaneFaKorygowanejV3
        {
            public DateTime DataWystFaKorygowanej { get; set; }
            public string NrFaKorygowanej { get; set; }
            public string NrKSeFFaKorygowanej { get; set; }
        }
    }

    /// <summary>Charges and deductions settled with the invoice.</summary>
    [Serializable]
    public class RozliczenieV3
    {
        public List<ObciazenieV3> Obciazenia { get; set; } = new List<ObciazenieV3>();
        public List<OdliczenieV3> Odliczenia { get; set; } = new List<OdliczenieV3>();

        /// <summary>A charge.</summary>
        [Serializable]
        public class ObciazenieV3
        {
            public decimal KwotaObciazenia { get; set; }
            public string PowodObciazenia { get; set; }
        }

        /// <summary>A deduction.</summary>
        [Serializable]
        public class OdliczenieV3
        {
            public decimal KwotaOdliczenia { get; set; }
            public string PowodOdliczenia { get; set; }
        }
    }

    /// <summary>The VAT summary of one rate.</summary>
    [Serializable]
    public class PodsumowanieVatV3
    {
        public string StawkaPodatku { get; set; }
        public decimal WartoscNetto { get; set; }
        public decimal KwotaVat { get; set; }
        public decimal? KwotaVatKurs { get; set; }
    }

    /// <summary>The footer of an FA(3) invoice: the seller's registers.</summary>
    [Serializable]
    public class StopkaV3
    {
        public List<string> Informacje { get; set; } = new List<string>();
        public List<StopkaRejestrV3> Rejestry { get; set; }
    }

    /// <summary>A register entry of the footer.</summary>
    [Serializable]
    public class StopkaRejestrV3
    {
        public string PelnaNazwa { get; set; }
        public string KRS { get; set; }
        public string REGON { get; set; }
        public string BDO { get; set; }
    }

    /// <summary>A third party of an FA(3) invoice.</summary>
    [Serializable]
    public class TrzeciPodmiotV3
    {
        public RolaPodmiotu3V3? Rola { get; set; }
        public string OpisRoliInnej { get; set; }
        public decimal? ProcentowyUdzial { get; set; }
        public string NrKlienta { get; set; }
        public string NrEORI { get; set; }
        public TDaneIdentyfikacyjneTrzeciPodmiotV3 DaneIdentyfikacyjne { get; set; }
        public AdresV3 Adres { get; set; }
        public AdresV3 AdresKoresp { get; set; }
        public List<PodmiotV3Base.TDaneKontaktoweV3> DaneKontaktowe { get; set; }

        /// <summary>The identification of a third party.</summary>
        [Serializable]
        public class TDaneIdentyfikacyjneTrzeciPodmiotV3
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

    /// <summary>The role of a third party: Item1 factor, Item2 recipient, Item3 original entity, Item4 additional buyer,
    /// Item5 invoice issuer, Item6 payer, Item7 local government issuer, Item8 local government recipient,
    /// Item9 VAT group member issuer, Item10 VAT group member recipient, Item11 employee.</summary>
    public enum RolaPodmiotu3V3
    {
        Item1 = 1, Item2 = 2, Item3 = 3, Item4 = 4, Item5 = 5, Item6 = 6,
        Item7 = 7, Item8 = 8, Item9 = 9, Item10 = 10, Item11 = 11
    }

    /// <summary>The transaction conditions: contracts, orders, batches, delivery terms, currency and transport.</summary>
    [Serializable]
    public class WarunkiTransakcjiV3
    {
        public List<UmowyV3> Umowy { get; set; }
        public List<ZamowieniaV3> Zamowienia { get; set; }
        public List<string> NrPartiiTowaru { get; set; }
        public string WarunkiDostawy { get; set; }
        public decimal? KursUmowny { get; set; }
        public string WalutaUmowna { get; set; }
        public List<TransportV3> Transport { get; set; }
        public bool? PodmiotPosredniczacy { get; set; }

        /// <summary>A transport leg.</summary>
        [Serializable]
        public class TransportV3
        {
            public RodzajTransportu? RodzajTransportu { get; set; }
            public bool TransportInny { get; set; }
            public string OpisInnegoTransportu { get; set; }
            public PodmiotV3 Przewoznik { get; set; }
            public string NrZleceniaTransportu { get; set; }
            public Ladunek? OpisLadunku { get; set; }
            public bool LadunekInny { get; set; }
            public string OpisInnegoLadunku { get; set; }
            public string JednostkaOpakowania { get; set; }
            public DateTime? DataGodzRozpTransportu { get; set; }
            public DateTime? DataGodzZakTransportu { get; set; }
            public AdresV3 WysylkaZ { get; set; }
            public List<AdresV3> WysylkaPrzez { get; set; }
            public AdresV3 WysylkaDo { get; set; }
        }

        /// <summary>A contract named in the transaction conditions.</summary>
        [Serializable]
        public class UmowyV3
        {
            public DateTime? DataUmowy { get; set; }
            public string NrUmowy { get; set; }
        }

        /// <summary>An order named in the transaction conditions.</summary>
        [Serializable]
        public class ZamowieniaV3
        {
            public DateTime? DataZamowienia { get; set; }
            public string NrZamowienia { get; set; }
        }
    }
}

namespace Symfonia.PL.Common.eArchive.DTO.FA3.PlatnoscV3
{
    /// <summary>The payment of an FA(3) invoice.</summary>
    [Serializable]
    public class TPlatnoscV3
    {
        public bool Zaplacono { get; set; }
        public DateTime? DataZaplaty { get; set; }
        public ZnacznikZaplatyCzesciowej? ZnacznikZaplatyCzesciowej { get; set; }
        public List<TZaplataCzesciowaV3> ZaplataCzesciowa { get; set; }
        public List<TTerminPlatnosciV3> TerminPlatnosci { get; set; }
        public string FormaPlatnosci { get; set; }
        public List<TRachunekBankowyV3> RachunekBankowy { get; set; }
        public List<TRachunekBankowyV3> RachunekBankowyFaktora { get; set; }
        public TSkontoV3 Skonto { get; set; }
        public bool PlatnoscInna { get; set; }
        public string OpisPlatnosci { get; set; }
    }

    /// <summary>Whether part of the invoice is paid.</summary>
    public enum ZnacznikZaplatyCzesciowej
    {
        zaplacono = 1,
        nieZaplacono = 2
    }

    /// <summary>A part payment.</summary>
    [Serializable]
    public class TZaplataCzesciowaV3
    {
        public decimal Kwota { get; set; }
        public DateTime Data { get; set; }
    }

    /// <summary>A payment deadline.</summary>
    [Serializable]
    public class TTerminPlatnosciV3
    {
        public DateTime? TerminPlatnosci { get; set; }
        public TTerminPlatnosciOpis TerminPlatnosciOpis { get; set; }
    }

    /// <summary>A payment deadline told as a count of units from an event ("14 days from delivery").</summary>
    [Serializable]
    public class TTerminPlatnosciOpis
    {
        public decimal Ilosc { get; set; }
        public string Jednostka { get; set; }
        public string ZdarzeniePoczatkowe { get; set; }
    }

    /// <summary>A discount for paying early.</summary>
    [Serializable]
    public class TSkontoV3
    {
        public string WarunkiSkonta { get; set; }
        public string WysokoscSkonta { get; set; }
    }
}
