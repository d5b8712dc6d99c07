/*
 * Builds the KSeF FA(3) XML text of an invoice as one LINQ to XML tree. ConvertToXML puts together
 * the header, the parties, Fa and the footer through private builders. Each builder returns null,
 * or an array holding nulls, when its source is missing, and XElement skips null content and
 * flattens nested arrays and Select results. Every element is made through E, which gives it the
 * namespace and drops it when it ends up empty, so optional parts vanish without separate checks.
 * Fa fills in defaults, and VatTotals maps rate codes through Totals into fixed-order totals.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using Symfonia.PL.Common.eArchive.DTO.FA3.PlatnoscV3;

namespace Symfonia.PL.Common.eArchive.API.Interfaces
{
    /// <summary>
    /// Writes an FA(3) invoice (as the V3 invoice service fills it) in the public KSeF FA(3) structure (the form of
    /// 2025/06/25, schema 1-0E): header, seller (Podmiot1), buyer (Podmiot2), third parties (Podmiot3), the invoice
    /// (Fa: totals by VAT rate, annotations, correction, rows, settlement, payment, transaction conditions, order) and
    /// footer, in the structure's order. Empty values are left out; amounts have two decimals, quantities and prices
    /// are written as they are. The rate codes of the invoice ("23", "0_KR", "NP_I", "OO", "OSS" ...) become the
    /// structure's rates ("0 KR", "np I", "oo"; OSS as its own rate) and its totals P_13_x/P_14_x.
    /// </summary>
    public class KsefInvoiceConvertService : IKsefInvoiceConvertService
    {
        /// <summary>
        /// Every element of the output is in this namespace, through E or, for KodFormularza,
        /// directly, so the root declares it as the default namespace.
        /// </summary>
        private static readonly XNamespace Ns = "http://crd.gov.pl/wzor/2025/06/25/13775/";
        /// <summary>
        /// Used when the header has no currency code; any other code counts as foreign and adds the
        /// P_14_xW totals.
        /// </summary>
        private const string PolishCurrencyCode = "PLN";

        /// <summary>The totals (P_13_x, P_14_x) each rate of the VAT summary goes to.</summary>
        private static readonly Dictionary<string, string> Totals = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["23"] = "1", ["22"] = "1", ["8"] = "2", ["7"] = "2", ["5"] = "3", ["4"] = "4", ["3"] = "4", ["OSS"] = "5",
            ["0_KR"] = "6_1", ["0_WDT"] = "6_2", ["0_EX"] = "6_3", ["ZW"] = "7", ["NP_I"] = "8", ["NP_II"] = "9", ["OO"] = "10",
        };

        /// <summary>
        /// Returns the whole document as a string with the declaration; the only input check is for
        /// a null invoice.
        /// </summary>
        public string ConvertToXML(FakturaV3 invoice)
        {
            // A null invoice throws, but a null header does not: Fa gets an empty NaglowekV3, so
            // P_15 and Adnotacje are still written.
            if (invoice == null)
                throw new ArgumentNullException(nameof(invoice));

            // Children are listed in the structure's order. A null party, third-party list or
            // footer adds nothing. DataWytworzeniaFa is the current UTC time, so two calls on the
            // same invoice give different text.
            var root = E("Faktura",
                E("Naglowek",
                    new XElement(Ns + "KodFormularza", new XAttribute("kodSystemowy", "FA (3)"), new XAttribute("wersjaSchemy", "1-0E"), "FA"),
                    E("WariantFormularza", 3),
                    E("DataWytworzeniaFa", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture))),
                Party("Podmiot1", invoice.Sprzedawca, true),
                Party("Podmiot2", invoice.Nabywca, false),
                invoice.TrzeciPodmiot?.Select(ThirdParty),
                Fa(invoice, invoice.Naglowek ?? new NaglowekV3()),
                Footer(invoice.Stopka));
            // XElement.ToString writes indented XML without a declaration, so one is prepended. It
            // names UTF-8, so a caller saving the string should write it in that encoding.
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + Environment.NewLine + root;
        }

        /// <summary>
        /// The seller gets PrefiksPodatnika and StatusInfoPodatnika; the buyer gets NrKlienta, JST
        /// and GV instead.
        /// </summary>
        private static XElement Party(string name, PodmiotV3 party, bool seller)
        {
            // A missing party leaves its whole Podmiot element out rather than writing an empty
            // one.
            if (party == null)
                return null;
            // For the buyer, JST and GV are always written, since the flags are booleans: true
            // gives 1 and false gives 2.
            return E(name,
                seller ? E("PrefiksPodatnika", party.PrefixPodatnika) : null,
                E("NrEORI", party.NrEORI),
                E("DaneIdentyfikacyjne", Identification(party.DaneIdentyfikacyjne)),
                Address("Adres", party.Adres),
                Address("AdresKoresp", party.AdresKoresp),
                party.DaneKontaktowe?.Select(Contact),
                seller ? E("StatusInfoPodatnika", Status(party.StatusPodatnika)) : null,
                seller ? null : new[] { E("NrKlienta", party.NrKlienta), E("JST", party.JST ? 1 : 2), E("GV", party.GV ? 1 : 2) });
        }

        /// <summary>
        /// A set Rola is written as its number; otherwise RolaInna is 1 only when a description
        /// exists. With neither, no role element appears.
        /// </summary>
        private static XElement ThirdParty(TrzeciPodmiotV3 party)
        {
            // A null identification leaves DaneIdentyfikacyjne out; a third party is the only
            // caller that passes an internal id (IDWew).
            var id = party.DaneIdentyfikacyjne;
            return E("Podmiot3",
                E("NrEORI", party.NrEORI),
                E("DaneIdentyfikacyjne", id == null ? null : Identification(id.NIP, id.IdWew, id.KodUe, id.NrVatUe, id.KodKraju, id.NrId, id.BrakId, id.PelnaNazwa)),
                Address("Adres", party.Adres),
                Address("AdresKoresp", party.AdresKoresp),
                party.DaneKontaktowe?.Select(Contact),
                party.Rola.HasValue ? new[] { E("Rola", (int)party.Rola.Value) } : new[] { E("RolaInna", string.IsNullOrEmpty(party.OpisRoliInnej) ? null : "1"), E("OpisRoli", party.OpisRoliInnej) },
                E("Udzial", party.ProcentowyUdzial),
                E("NrKlienta", party.NrKlienta));
        }

        /// <summary>
        /// The base identification has no internal id, so null is passed and IDWew is never chosen
        /// here.
        /// </summary>
        private static object[] Identification(PodmiotV3Base.TDaneIdentyfikacyjneV3 id) =>
            id == null ? null : Identification(id.NIP, null, id.KodUe, id.NrVatUe, id.KodKraju, id.NrId, id.BrakId, id.PelnaNazwa);

        /// <summary>One identifier of the party, in the structure's order of preference, and its name.</summary>
        private static object[] Identification(string nip, string internalId, string euCode, string euVatNumber, string countryCode, string otherId, bool? noId, string name)
        {
            // Only the first identifier present is written, in this order: NIP, IDWew, EU VAT
            // number with its code, then another id with its country. For example, an empty NIP
            // with NrVatUE "123" and KodUE "DE" gives KodUE and NrVatUE, and the country code is
            // ignored. BrakID is written only when noId is true.
            object identifier = !string.IsNullOrEmpty(nip) ? E("NIP", nip)
                : !string.IsNullOrEmpty(internalId) ? E("IDWew", internalId)
                : !string.IsNullOrEmpty(euVatNumber) ? new[] { E("KodUE", euCode), E("NrVatUE", euVatNumber) }
                : !string.IsNullOrEmpty(otherId) ? new[] { E("KodKraju", countryCode), E("NrID", otherId) }
                : (object)(noId == true ? E("BrakID", 1) : null);
            // The identifier may be an array; XElement flattens it when this array becomes
            // content. An empty name drops Nazwa.
            return new[] { identifier, E("Nazwa", name) };
        }

        /// <summary>
        /// An address whose three values are all empty is dropped by E as well as a null one.
        /// </summary>
        private static XElement Address(string name, AdresV3 address) =>
            address == null ? null : E(name, E("KodKraju", address.KodKraju), E("AdresL1", address.AdresL1), E("GLN", address.GLN));

        private static XElement Contact(PodmiotV3Base.TDaneKontaktoweV3 contact) =>
            E("DaneKontaktowe", E("Email", contact.Email), E("Telefon", contact.Telefon));

        /// <summary>
        /// The first set flag, in the order shown, gives 1, 2, 3 or 4. None set, or no status,
        /// gives null, and then StatusInfoPodatnika is left out.
        /// </summary>
        private static int? Status(Symfonia.PL.Common.eArchive.DTO.FA3.PodmiotToV3.TStatusPodatnikaV3 status) =>
            status == null ? (int?)null : status.WLikwidcji ? 1 : status.WPostepowaniuRestr ? 2 : status.WUpdalosci ? 3 : status.WSpadku ? 4 : (int?)null;

        /// <summary>
        /// Writes the Fa section; its children keep the structure's order, so new elements must be
        /// inserted at their place in that order.
        /// </summary>
        private static XElement Fa(FakturaV3 invoice, NaglowekV3 header)
        {
            // An empty currency code falls back to PLN.
            var currency = string.IsNullOrEmpty(header.KodWaluty) ? PolishCurrencyCode : header.KodWaluty;
            // The null summary and annotations become empty ones so the totals and Adnotacje can
            // still be computed.
            var summary = invoice.PodsumowanieVat ?? new List<PodsumowanieVatV3>();
            var annotations = invoice.Adnotacje ?? new AdnotacjeV3();
            // The header's gross amount wins; otherwise it is net plus VAT over the summary. Net
            // 100 and VAT 23 plus net 50 and VAT 2 give P_15 "175.00", and an empty summary gives
            // "0.00".
            var gross = header.KwotaBrutto ?? summary.Sum(s => s.WartoscNetto + s.KwotaVat);
            // A billing period (OkresFa) replaces the delivery date P_6. Under the margin
            // procedure the whole gross amount is also P_13_11. Rows and order rows take their Lp,
            // or their 1-based position when it is missing. Row rates pass through Rate, and the
            // OSS rate goes to P_12_XII. StanPrzed is written only when it is true.
            return E("Fa",
                E("KodWaluty", currency),
                E("P_1", Date(header.DataWystawienia)),
                E("P_1M", header.MiejsceWystaw),
                E("P_2", header.Numer),
                header.WZ?.Select(wz => E("WZ", wz)),
                header.OkresFaktury != null
                    ? E("OkresFa", E("P_6_Od", Date(header.OkresFaktury.DataOd)), E("P_6_Do", Date(header.OkresFaktury.DataDo)))
                    : E("P_6", Date(header.DataDostawy)),
                VatTotals(summary, currency != PolishCurrencyCode),
                annotations.ProceduraMarzy ? E("P_13_11", Amount(gross)) : null,
                E("P_15", Amount(gross)),
                E("KursWalutyZ", header.KursWalutyZaliczka),
                Annotations(annotations),
                E("RodzajFaktury", header.RodzajFaktury),
                Correction(invoice.Korekta),
                header.FP ? E("FP", 1) : null,
                header.TP ? E("TP", 1) : null,
                header.DodatkowyOpis?.Select(d => E("DodatkowyOpis", E("NrWiersza", d.NrWiersza), E("Klucz", d.Klucz), E("Wartosc", d.Wartosc))),
                header.FakturaZaliczkowa?.Select(a => E("FakturaZaliczkowa", a.NrKSeFzn
                    ? new[] { E("NrKSeFZN", 1), E("NrFaZaliczkowej", a.NrFaZaliczkowej) }
                    : new[] { E("NrKSeFFaZaliczkowej", a.NrKSeFFaZaliczkowej) })),
                invoice.Wiersze?.Select((row, i) => E("FaWiersz",
                    E("NrWierszaFa", row.Lp ?? i + 1), E("UU_ID", row.UnikalnyNumer), E("P_7", row.Nazwa), E("Indeks", row.Indeks),
                    E("GTIN", row.GTIN), E("PKWiU", row.PKWIU), E("CN", row.CN), E("PKOB", row.PKOB), E("P_8A", row.JM), E("P_8B", row.Ilosc),
                    E("P_9A", row.CenaNetto), E("P_9B", row.CenaBrutto), E("P_10", Amount(row.KwotaOpustu)), E("P_11", Amount(row.WartoscNetto)),
                    E("P_11A", Amount(row.WartoscBrutto)), E("P_11Vat", Amount(row.KwotaVat)), E("P_12", Rate(row.StawkaPodatku)),
                    E("P_12_XII", row.StawkaOSS), E("KwotaAkcyzy", Amount(row.KwotaAkcyzy)), E("GTU", row.GTU), E("Procedura", row.Procedura),
                    E("KursWaluty", row.KursWaluty), row.StanPrzed == true ? E("StanPrzed", 1) : null)),
                Settlement(invoice.Rozliczenie),
                Payment(invoice.Platnosc),
                Conditions(invoice.WarunkiTransakcji),
                invoice.Zamowienie == null ? null : E("Zamowienie",
                    E("WartoscZamowienia", Amount(invoice.Zamowienie.Wartosc)),
                    invoice.Zamowienie.Wiersze?.Select((row, i) => E("ZamowienieWiersz",
                        E("NrWierszaZam", row.Lp ?? i + 1), E("UU_IDZ", row.UnikalnyNumer), E("P_7Z", row.Nazwa), E("IndeksZ", row.Indeks),
                        E("GTINZ", row.GTIN), E("PKWiUZ", row.PKWIU), E("CNZ", row.CN), E("PKOBZ", row.PKOB), E("P_8AZ", row.JM),
                        E("P_8BZ", row.Ilosc), E("P_9AZ", row.CenaNetto), E("P_11NettoZ", Amount(row.WartoscNetto)), E("P_11VatZ", Amount(row.KwotaVat)),
                        E("P_12Z", Rate(row.StawkaPodatku)), E("P_12Z_XII", row.StawkaOSS), E("GTUZ", row.GTU), E("ProceduraZ", row.Procedura),
                        E("KwotaAkcyzyZ", Amount(row.KwotaAkcyzy)), row.StanPrzed == true ? E("StanPrzedZ", 1) : null))));
        }

        /// <summary>
        /// The net (P_13_x) and VAT (P_14_x) totals of each rate; in a foreign currency the VAT of the basic and reduced
        /// rates also in PLN (P_14_xW). OSS has no VAT in PLN, the zero, exempt, non-taxable and reverse charge rates no VAT.
        /// </summary>
        private static IEnumerable<XElement> VatTotals(List<PodsumowanieVatV3> summary, bool foreignCurrency)
        {
            // Rows with no rate or an unknown rate are dropped. Rates that share a total are
            // summed, so "23" and "22" both add to P_13_1.
            var byTotal = summary.Where(s => s.StawkaPodatku != null && Totals.ContainsKey(s.StawkaPodatku))
                .GroupBy(s => Totals[s.StawkaPodatku]).ToDictionary(g => g.Key, g => g.ToList());
            // The fixed list keeps the structure's order whatever order the summary rows come in.
            foreach (var total in new[] { "1", "2", "3", "4", "5", "6_1", "6_2", "6_3", "7", "8", "9", "10" })
            {
                if (!byTotal.TryGetValue(total, out var rates))
                    continue;
                // The net total is written for every total present.
                yield return E("P_13_" + total, Amount(rates.Sum(r => r.WartoscNetto)));
                // Only totals "1" to "5" have one character. "6_1" to "6_3" and "7" to "10" get no
                // VAT total, since their rates carry no VAT.
                if (total.Length == 1)
                    yield return E("P_14_" + total, Amount(rates.Sum(r => r.KwotaVat)));
                // In a foreign currency, totals 1 to 4 also get VAT in PLN from KwotaVatKurs, a
                // missing value counting as 0; OSS ("5") gets none.
                if (total.Length == 1 && total != "5" && foreignCurrency)
                    yield return E("P_14_" + total + "W", Amount(rates.Sum(r => r.KwotaVatKurs ?? 0)));
            }
        }

        /// <summary>
        /// P_16 to P_23 are written as 1 for yes and 2 for no. P_22N is always 1, so new means of
        /// transport are never declared.
        /// </summary>
        private static XElement Annotations(AdnotacjeV3 annotations)
        {
            var reason = annotations.PowodZwolnienia;
            // The first basis given wins. When neither PodstawaZwolnienia nor Dyrektywa is set,
            // P_19C is tried, and E drops it if PodstawaPrawna is empty, leaving only P_19.
            var exemption = reason == null ? null
                : !string.IsNullOrEmpty(reason.PodstawaZwolnienia) ? E("P_19A", reason.PodstawaZwolnienia)
                : !string.IsNullOrEmpty(reason.Dyrektywa) ? E("P_19B", reason.Dyrektywa)
                : E("P_19C", reason.PodstawaPrawna);
            var margin = annotations.Marza;
            // The first set flag picks the margin kind. None set writes P_PMarzy alone.
            var marginKind = margin == null ? null : margin.BiuroPodrozy ? "P_PMarzy_2" : margin.TowarUzywany ? "P_PMarzy_3_1"
                : margin.DzieloSztuki ? "P_PMarzy_3_2" : margin.Antyki ? "P_PMarzy_3_3" : null;
            return E("Adnotacje",
                E("P_16", annotations.MetodaKasowa ? 1 : 2),
                E("P_17", annotations.Samofakturowanie ? 1 : 2),
                E("P_18", annotations.OdwrotneObciazenie ? 1 : 2),
                E("P_18A", annotations.PodzielonaPlatnosc ? 1 : 2),
                E("Zwolnienie", annotations.ZwolnieniaPodmiotowe ? new[] { E("P_19", 1), exemption } : new[] { E("P_19N", 1) }),
                E("NoweSrodkiTransportu", E("P_22N", 1)),
                E("P_23", annotations.ProceduraUproszczona ? 1 : 2),
                E("PMarzy", annotations.ProceduraMarzy ? new[] { E("P_PMarzy", 1), marginKind == null ? null : E(marginKind, 1) } : new[] { E("P_PMarzyN", 1) }));
        }

        /// <summary>
        /// Returns loose elements that Fa places inline after RodzajFaktury, not one wrapping
        /// element.
        /// </summary>
        private static object[] Correction(KorektaV3 correction)
        {
            if (correction == null)
                return null;
            // A corrected invoice without a KSeF number is marked NrKSeFN; with one, NrKSeF and
            // the number are written.
            return new object[]
            {
                E("PrzyczynaKorekty", correction.PrzyczynaKorekty),
                correction.FaKorygowana?.Select(f => E("DaneFaKorygowanej",
                    E("DataWystFaKorygowanej", Date(f.DataWystFaKorygowanej)), E("NrFaKorygowanej", f.NrFaKorygowanej),
                    string.IsNullOrEmpty(f.NrKSeFFaKorygowanej) ? new[] { E("NrKSeFN", 1) } : new[] { E("NrKSeF", 1), E("NrKSeFFaKorygowanej", f.NrKSeFFaKorygowanej) })),
                E("OkresFaKorygowanej", correction.OkresFaKorygowanej),
                correction.Sprzedawca == null ? null : E("Podmiot1K", E("PrefiksPodatnika", correction.Sprzedawca.PrefixPodatnika),
                    E("DaneIdentyfikacyjne", Identification(correction.Sprzedawca.DaneIdentyfikacyjne)), Address("Adres", correction.Sprzedawca.Adres)),
                correction.Nabywca == null ? null : E("Podmiot2K",
                    E("DaneIdentyfikacyjne", Identification(correction.Nabywca.DaneIdentyfikacyjne)), Address("Adres", correction.Nabywca.Adres)),
                E("P_15ZK", Amount(correction.KwotaPrzedKorektaFakturyZaliczkowej)),
                E("KursWalutyZK", correction.KursWalutyKorektyFakturyZaliczkowej),
            };
        }

        /// <summary>
        /// Each list adds its items and then a sum. `?.Count &gt; 0` is false for a null list, so
        /// no zero sum is written for a missing one.
        /// </summary>
        private static XElement Settlement(RozliczenieV3 settlement) => settlement == null ? null : E("Rozliczenie",
            settlement.Obciazenia?.Select(o => E("Obciazenia", E("Kwota", Amount(o.KwotaObciazenia)), E("Powod", o.PowodObciazenia))),
            settlement.Obciazenia?.Count > 0 ? E("SumaObciazen", Amount(settlement.Obciazenia.Sum(o => o.KwotaObciazenia))) : null,
            settlement.Odliczenia?.Select(o => E("Odliczenia", E("Kwota", Amount(o.KwotaOdliczenia)), E("Powod", o.PowodOdliczenia))),
            settlement.Odliczenia?.Count > 0 ? E("SumaOdliczen", Amount(settlement.Odliczenia.Sum(o => o.KwotaOdliczenia))) : null);

        /// <summary>
        /// Zaplacono wins over partial payment, and the partial block appears only when its marker
        /// has a value. PlatnoscInna replaces FormaPlatnosci. The Ilosc of a term description is
        /// written as a whole number.
        /// </summary>
        private static XElement Payment(TPlatnoscV3 payment) => payment == null ? null : E("Platnosc",
            payment.Zaplacono ? new object[] { E("Zaplacono", 1), E("DataZaplaty", Date(payment.DataZaplaty)) }
                : payment.ZnacznikZaplatyCzesciowej.HasValue ? new object[] { E("ZnacznikZaplatyCzesciowej", (int)payment.ZnacznikZaplatyCzesciowej.Value),
                    payment.ZaplataCzesciowa?.Select(p => E("ZaplataCzesciowa", E("KwotaZaplatyCzesciowej", Amount(p.Kwota)), E("DataZaplatyCzesciowej", Date(p.Data)))) }
                : null,
            payment.TerminPlatnosci?.Select(t => E("TerminPlatnosci", E("Termin", Date(t.TerminPlatnosci)), t.TerminPlatnosciOpis == null ? null
                : E("TerminOpis", E("Ilosc", (long)t.TerminPlatnosciOpis.Ilosc), E("Jednostka", t.TerminPlatnosciOpis.Jednostka), E("ZdarzeniePoczatkowe", t.TerminPlatnosciOpis.ZdarzeniePoczatkowe)))),
            payment.PlatnoscInna ? new[] { E("PlatnoscInna", 1), E("OpisPlatnosci", payment.OpisPlatnosci) } : new[] { E("FormaPlatnosci", payment.FormaPlatnosci) },
            payment.RachunekBankowy?.Select(a => Account("RachunekBankowy", a)),
            payment.RachunekBankowyFaktora?.Select(a => Account("RachunekBankowyFaktora", a)),
            payment.Skonto == null ? null : E("Skonto", E("WarunkiSkonta", payment.Skonto.WarunkiSkonta), E("WysokoscSkonta", payment.Skonto.WysokoscSkonta)));

        /// <summary>
        /// A Polish account number is preferred; the foreign one is used only when it is null, not
        /// when it is empty.
        /// </summary>
        private static XElement Account(string name, TRachunekBankowyV3 account) => E(name,
            E("NrRB", account.NrRBPL ?? account.NrRBZagr), E("SWIFT", account.SWIFT), E("RachunekWlasnyBanku", account.RachunekWlasnyBanku),
            E("NazwaBanku", account.NazwaBanku), E("OpisRachunku", account.OpisRachunku));

        /// <summary>
        /// TransportInny and LadunekInny replace the coded kind and cargo. PodmiotPosredniczacy is
        /// written only when the flag is true.
        /// </summary>
        private static XElement Conditions(WarunkiTransakcjiV3 conditions) => conditions == null ? null : E("WarunkiTransakcji",
            conditions.Umowy?.Select(u => E("Umowy", E("DataUmowy", Date(u.DataUmowy)), E("NrUmowy", u.NrUmowy))),
            conditions.Zamowienia?.Select(z => E("Zamowienia", E("DataZamowienia", Date(z.DataZamowienia)), E("NrZamowienia", z.NrZamowienia))),
            conditions.NrPartiiTowaru?.Select(n => E("NrPartiiTowaru", n)),
            E("WarunkiDostawy", conditions.WarunkiDostawy),
            E("KursUmowny", conditions.KursUmowny),
            E("WalutaUmowna", conditions.WalutaUmowna),
            conditions.Transport?.Select(t => E("Transport",
                t.TransportInny ? new[] { E("TransportInny", 1), E("OpisInnegoTransportu", t.OpisInnegoTransportu) } : new[] { E("RodzajTransportu", (int?)t.RodzajTransportu) },
                t.Przewoznik == null ? null : E("Przewoznik", E("DaneIdentyfikacyjne", Identification(t.Przewoznik.DaneIdentyfikacyjne)), Address("AdresPrzewoznika", t.Przewoznik.Adres)),
                E("NrZleceniaTransportu", t.NrZleceniaTransportu),
                t.LadunekInny ? new[] { E("LadunekInny", 1), E("OpisInnegoLadunku", t.OpisInnegoLadunku) } : new[] { E("OpisLadunku", (int?)t.OpisLadunku) },
                E("JednostkaOpakowania", t.JednostkaOpakowania),
                E("DataGodzRozpTransportu", Time(t.DataGodzRozpTransportu)),
                E("DataGodzZakTransportu", Time(t.DataGodzZakTransportu)),
                Address("WysylkaZ", t.WysylkaZ),
                t.WysylkaPrzez?.Select(a => Address("WysylkaPrzez", a)),
                Address("WysylkaDo", t.WysylkaDo))),
            conditions.PodmiotPosredniczacy == true ? E("PodmiotPosredniczacy", 1) : null);

        /// <summary>
        /// Each information line gets its own Informacje element.
        /// </summary>
        private static XElement Footer(StopkaV3 footer) => footer == null ? null : E("Stopka",
            footer.Informacje?.Select(i => E("Informacje", E("StopkaFaktury", i))),
            footer.Rejestry?.Select(r => E("Rejestry", E("PelnaNazwa", r.PelnaNazwa), E("KRS", r.KRS), E("REGON", r.REGON), E("BDO", r.BDO))));

        /// <summary>The structure's rate of a rate code: "0_KR" gives "0 KR", "NP_I" "np I", "OO" "oo"; OSS has none (P_12_XII).</summary>
        private static string Rate(string code)
        {
            // OSS gives null because its rate is written in P_12_XII, and an empty code leaves
            // P_12 out.
            if (string.IsNullOrEmpty(code) || code.Equals("OSS", StringComparison.OrdinalIgnoreCase))
                return null;
            // Underscores become spaces, and only NP, OO and ZW are lowercased. "0_WDT" gives "0
            // WDT", "NP_II" gives "np II", and "23" stays "23".
            var parts = code.Split('_');
            if (new[] { "NP", "OO", "ZW" }.Contains(parts[0], StringComparer.OrdinalIgnoreCase))
                parts[0] = parts[0].ToLowerInvariant();
            return string.Join(" ", parts);
        }

        /// <summary>
        /// Keeps the date only, so any time of day is lost.
        /// </summary>
        private static string Date(DateTime? date) => date?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        /// <summary>
        /// Date and time without a zone, for the transport start and end.
        /// </summary>
        private static string Time(DateTime? date) => date?.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);

        /// <summary>
        /// Always two decimals with a dot, whatever the culture: 12.5 gives "12.50". Null gives
        /// null, which leaves the element out.
        /// </summary>
        private static string Amount(decimal? amount) => amount?.ToString("0.00", CultureInfo.InvariantCulture);

        /// <summary>An element of the structure with its content; null (left out) when it has neither text nor elements.</summary>
        private static XElement E(string name, params object[] content)
        {
            // Null content items are skipped, and numbers and strings become text. Nested arrays
            // and sequences are added item by item.
            var element = new XElement(Ns + name, content);
            // Attributes do not count as content, so an element with only attributes is dropped.
            // Because parents are checked the same way, emptiness spreads upward, e.g. a
            // Rozliczenie with empty lists vanishes. A value of 0 gives "0", which is kept.
            return element.HasElements || element.Value.Length > 0 ? element : null;
        }
    }
}
